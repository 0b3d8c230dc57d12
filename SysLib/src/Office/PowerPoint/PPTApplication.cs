using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading;

namespace SysLib.Office.PowerPoint
{
    /// <summary>
    /// PowerPoint as the program sees it. Once started, a timer refreshes the display mode and the
    /// active presentation and slide from the automation instance every half second; each
    /// refresh ends with FinishedRefresh. Shapes and slides are read on demand.
    /// </summary>
    public class PPTApplication : COMRefreshableObject
    {
        #region declarations

        /// <summary> Automation ProgID of PowerPoint. </summary>
        public const string PROGID = "PowerPoint.Application";

        private const int REFRESH_INTERVAL = 500;

        private static PPTApplication _instance = null;

        private COMInstance _app = null;
        private System.Threading.Timer _timer = null;
        private bool _isRunning = false;
        private string _monitorFileName = string.Empty;
        private DisplayMode _displayMode = DisplayMode.NoPPT;
        private PPTActive _current = null;

        #endregion

        #region constructors

        private PPTApplication()
            : base()
        {
        }

        /// <summary>
        /// Gets the unique instance of PPTApplication.
        /// </summary>
        public static PPTApplication Instance
        {
            get
            {
                if (null == _instance)
                {
                    lock (typeof(PPTApplication))
                    {
                        if (null == _instance)
                        {
                            _instance = new PPTApplication();
                        }
                    }
                }
                return _instance;
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Occurs for each slide scanned (the current slide on a refresh, every slide in
        /// GetSlides). A handler sets IsIgnore to leave the slide out.
        /// </summary>
        [Category("COM")]
        [Description("OnScanningSlide event.")]
        public event PPTScaningSlideEventHandler OnScanningSlide;

        private bool RaiseScanningSlide(string fileName, string slideName)
        {
            if (OnScanningSlide == null)
                return false;

            PPTScaningSlideEventArgs args = new PPTScaningSlideEventArgs();
            args.PPTFileName = fileName;
            args.SlideName = slideName;
            SysLib.Reflection.DelegateInvoker.Invoke(OnScanningSlide, new object[] { this, args });
            return args.IsIgnore;
        }

        #endregion

        #region private methods

        private static bool IsValid(COMInstance inst)
        {
            return inst != null && inst.IsValid();
        }

        private static void Release(params COMInstance[] insts)
        {
            foreach (COMInstance inst in insts)
            {
                if (inst != null)
                    inst.Dispose();
            }
        }

        /// <summary>
        /// Creates the automation instance when there is none. PowerPoint runs once, so this
        /// attaches to the running one.
        /// </summary>
        private bool EnsureApplication()
        {
            if (IsValid(_app))
                return true;

            Release(_app);
            _app = COMInstance.CreateAutomation(PROGID);
            if (IsValid(_app) == false)
            {
                Release(_app);
                _app = null;
                return false;
            }

            bool hasError;
            PPTFormatter.Instance.Version = _app.Read("Version", string.Empty, out hasError);
            return true;
        }

        private void ReleaseApplication()
        {
            Release(_app);
            _app = null;
        }

        /// <summary>
        /// Reads the presentation and slide on screen: the slide show's when a show runs,
        /// otherwise the active window's. The slide is null when none is selected.
        /// </summary>
        private bool ReadActive(out DisplayMode mode, out COMInstance oPres, out COMInstance oSlide)
        {
            bool hasError;
            mode = DisplayMode.NoPPT;
            oPres = null;
            oSlide = null;

            COMInstance oWindow = null;
            COMInstance oShows = _app.Get("SlideShowWindows");
            int shows = oShows.Read("Count", 0, out hasError);
            if (hasError)
            {
                Release(oShows);
                return false;
            }

            if (shows > 0)
            {
                mode = DisplayMode.Presentation;
                oWindow = oShows.GetItem(0);
            }
            else
            {
                COMInstance oWindows = _app.Get("Windows");
                int windows = oWindows.Read("Count", 0, out hasError);
                Release(oWindows);
                if (hasError)
                {
                    Release(oShows);
                    return false;
                }
                if (windows > 0)
                {
                    mode = DisplayMode.Design;
                    oWindow = _app.Get("ActiveWindow");
                }
            }
            Release(oShows);

            if (oWindow == null)
                return true;

            oPres = oWindow.Get("Presentation");
            COMInstance oView = oWindow.Get("View");
            oSlide = oView.Get("Slide");
            Release(oView, oWindow);

            if (IsValid(oSlide) == false)
            {
                Release(oSlide);
                oSlide = null;
            }
            return IsValid(oPres);
        }

        private PPTPresentation ToPresentation(COMInstance oPres)
        {
            bool hasError;
            string fileName = oPres.Read("FullName", string.Empty, out hasError);
            COMInstance oSlides = oPres.Get("Slides");
            int count = oSlides.Read("Count", 0, out hasError);
            Release(oSlides);

            PPTPresentation pres = new PPTPresentation(fileName, count);
            pres.IsActivePresentation = string.Equals(fileName, _monitorFileName, StringComparison.OrdinalIgnoreCase);
            return pres;
        }

        private static PPTSlide ToSlide(string fileName, COMInstance oSlide)
        {
            bool hasError;
            string name = oSlide.Read("Name", string.Empty, out hasError);
            int index = oSlide.Read("SlideIndex", 0, out hasError);
            return new PPTSlide(fileName, name, index);
        }

        private PPTActive GetActive(out DisplayMode mode)
        {
            COMInstance oPres, oSlide;
            mode = DisplayMode.NoPPT;
            if (EnsureApplication() == false)
                return null;

            if (ReadActive(out mode, out oPres, out oSlide) == false)
            {
                Release(oPres, oSlide);
                // The automation instance no longer answers (PowerPoint was closed).
                if (mode == DisplayMode.NoPPT)
                    ReleaseApplication();
                mode = DisplayMode.NoPPT;
                return null;
            }
            if (oPres == null)
                return null;

            PPTPresentation pres = ToPresentation(oPres);
            PPTSlide slide = oSlide == null ? null : ToSlide(pres.FileName, oSlide);
            Release(oPres, oSlide);
            return new PPTActive(pres, slide);
        }

        /// <summary>
        /// Finds the open presentation whose full name is fileName; null when it is not open.
        /// </summary>
        private COMInstance FindPresentation(string fileName)
        {
            bool hasError;
            COMInstance oPresentations = _app.Get("Presentations");
            int count = oPresentations.Read("Count", 0, out hasError);
            COMInstance found = null;
            for (int i = 0; i < count && found == null; i++)
            {
                COMInstance oPres = oPresentations.GetItem(i);
                string name = oPres.Read("FullName", string.Empty, out hasError);
                if (string.Equals(name, fileName, StringComparison.OrdinalIgnoreCase))
                    found = oPres;
                else
                    Release(oPres);
            }
            Release(oPresentations);
            return found;
        }

        private void OnTimer(object state)
        {
            try
            {
                Refresh();
            }
            catch (Exception err)
            {
                ExceptionManager.Instance.Report(err, ExceptionMode.Ignore, this.GetType(), MethodBase.GetCurrentMethod());
            }
            finally
            {
                System.Threading.Timer timer = _timer;
                if (_isRunning && timer != null)
                    timer.Change(REFRESH_INTERVAL, Timeout.Infinite);
            }
        }

        #endregion

        #region overrides

        /// <summary>
        /// Takes the display mode and the active presentation and slide. A slide a scanning
        /// handler ignores is left out of Current.
        /// </summary>
        protected override void OnRefresh()
        {
            DisplayMode mode;
            PPTActive active = GetActive(out mode);

            if (active != null && active.Slide != null &&
                RaiseScanningSlide(active.Slide.FileName, active.Slide.SlideName))
            {
                active = new PPTActive(active.Presentation, null);
            }
            if (active != null && active.Slide != null)
                active.Slide.IsActiveSlide = true;

            _displayMode = mode;
            _current = active;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Starts watching PowerPoint: one refresh now, then one every half second.
        /// </summary>
        public void Start()
        {
            if (_isRunning)
                return;

            _isRunning = true;
            Refresh();
            _timer = new System.Threading.Timer(OnTimer, null, REFRESH_INTERVAL, Timeout.Infinite);
        }

        /// <summary>
        /// Stops watching and lets go of the automation instance.
        /// </summary>
        public void Shutdown()
        {
            _isRunning = false;
            System.Threading.Timer timer = _timer;
            _timer = null;
            if (timer != null)
                timer.Dispose();

            ReleaseApplication();
            _displayMode = DisplayMode.NoPPT;
            _current = null;
        }

        /// <summary>
        /// Reads the shapes and their text lines of the current slide; null when there is no
        /// current slide or the slide could not be read.
        /// </summary>
        public PPTShapes GetShapes()
        {
            PPTActive current = _current;
            if (current == null || current.Slide == null || IsValid(_app) == false)
                return null;

            bool hasError;
            PPTShapes result = null;
            COMInstance oPres = FindPresentation(current.Slide.FileName);
            if (oPres == null)
                return null;

            COMInstance oSlides = oPres.Get("Slides");
            COMInstance oSlide = oSlides.GetItem(current.Slide.SlideIndex - 1);
            string name = oSlide.Read("Name", string.Empty, out hasError);
            if (hasError == false && name == current.Slide.SlideName)
            {
                COMInstance oShapes = oSlide.Get("Shapes");
                PPTShapeProcessor processor = new PPTShapeProcessor();
                result = processor.GetShapes(current.Slide.FileName, name, oShapes, delegate() { return IsInterrupted; }, out hasError);
                Release(oShapes);
            }
            Release(oSlide, oSlides, oPres);
            return result;
        }

        /// <summary>
        /// Lists the slides of fileName in order, opening the deck without a window when
        /// PowerPoint does not have it open. busy is true when PowerPoint could not be asked.
        /// </summary>
        public List<PPTSlide> GetSlides(string fileName, out bool busy)
        {
            busy = true;
            if (BeginInterrupt() == false)
                return null;

            List<PPTSlide> slides = null;
            try
            {
                if (EnsureApplication() == false)
                    return null;

                bool hasError;
                bool opened = false;
                COMInstance oPres = FindPresentation(fileName);
                if (oPres == null)
                {
                    COMInstance oPresentations = _app.Get("Presentations");
                    oPres = oPresentations.Call("Open", fileName, (int)PPTTriState.msoTrue, (int)PPTTriState.msoFalse, (int)PPTTriState.msoFalse);
                    Release(oPresentations);
                    opened = true;
                }
                if (IsValid(oPres) == false)
                {
                    Release(oPres);
                    return null;
                }

                COMInstance oSlides = oPres.Get("Slides");
                int count = oSlides.Read("Count", 0, out hasError);
                slides = new List<PPTSlide>();
                for (int i = 0; i < count && hasError == false; i++)
                {
                    COMInstance oSlide = oSlides.GetItem(i);
                    string name = oSlide.Read("Name", string.Empty, out hasError);
                    Release(oSlide);
                    if (hasError == false && RaiseScanningSlide(fileName, name) == false)
                        slides.Add(new PPTSlide(fileName, name, i + 1));
                }
                Release(oSlides);

                if (opened)
                    Release(oPres.Call("Close"));
                Release(oPres);
                busy = hasError;
            }
            finally
            {
                EndInterrupt();
            }
            return busy ? null : slides;
        }

        /// <summary>
        /// Inserts every slide of the deck fileName after the current slide of the active
        /// presentation and returns the names of the inserted slides in order; null when nothing
        /// could be inserted.
        /// </summary>
        public List<string> AddSlideFromFile(string fileName)
        {
            if (BeginInterrupt() == false)
                return null;

            List<string> names = null;
            try
            {
                DisplayMode mode;
                COMInstance oPres, oSlide;
                if (EnsureApplication() == false || ReadActive(out mode, out oPres, out oSlide) == false || oPres == null)
                    return null;

                bool hasError;
                COMInstance oSlides = oPres.Get("Slides");
                int index = oSlide == null ? oSlides.Read("Count", 0, out hasError) : oSlide.Read("SlideIndex", 0, out hasError);
                COMInstance oResult = oSlides.Call("InsertFromFile", fileName, index, 1, -1);
                int count = oResult.HasError ? 0 : oResult.As<int>(0);
                Release(oResult);

                names = new List<string>();
                for (int i = 0; i < count; i++)
                {
                    COMInstance oNew = oSlides.GetItem(index + i);
                    names.Add(oNew.Read("Name", string.Empty, out hasError));
                    Release(oNew);
                }
                Release(oSlides, oSlide, oPres);
            }
            finally
            {
                EndInterrupt();
            }
            return names;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets whether the monitor is started.
        /// </summary>
        [Browsable(false)]
        public bool IsRunning
        {
            get { return _isRunning; }
        }

        /// <summary>
        /// Gets whether there is a PowerPoint automation instance.
        /// </summary>
        [Browsable(false)]
        public bool IsExists
        {
            get { return IsValid(_app); }
        }

        /// <summary>
        /// Gets the display mode found by the last refresh.
        /// </summary>
        [Browsable(false)]
        public DisplayMode DisplayMode
        {
            get { return _displayMode; }
        }

        /// <summary>
        /// Gets the presentation and slide found by the last refresh; null when none.
        /// </summary>
        [Browsable(false)]
        public PPTActive Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Reads the presentation and slide on screen now; null when PowerPoint has none.
        /// </summary>
        [Browsable(false)]
        public PPTActive ActiveObjects
        {
            get
            {
                DisplayMode mode;
                return GetActive(out mode);
            }
        }

        /// <summary>
        /// Gets or sets the full name of the deck the program works on; the presentation of that
        /// name is reported as the active presentation.
        /// </summary>
        [Browsable(false)]
        public string MonitorFileName
        {
            get { return _monitorFileName; }
            set { _monitorFileName = value == null ? string.Empty : value; }
        }

        #endregion
    }
}
