// Stand-in for Microsoft PowerPoint (the "PowerPoint.Application" automation server). PowerPoint
// runs once per machine, so every Application object made here shares one state: the open
// presentations, the active window's presentation and its selected slide, and the slide show.
// Only the members the program reaches by name through SysLib.Office.COMInstance are here.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PowerPoint
{
    [ComVisible(true)]
    [ProgId("PowerPoint.Application")]
    public class Application
    {
        internal static readonly object Sync = new object();
        internal static readonly List<Presentation> Opened = new List<Presentation>();
        internal static Presentation Active;
        internal static SlideShowWindow Show;
        private static StandInWindow _window;

        /// <summary>The object-model level this stands in for (PowerPoint 2007).</summary>
        public string Version
        {
            get { return "12.0"; }
        }

        /// <summary>Showing the application shows the stand-in window on the calling thread.</summary>
        public bool Visible
        {
            get { return _window != null && !_window.IsDisposed && _window.Visible; }
            set
            {
                if (value)
                {
                    if (_window == null || _window.IsDisposed)
                        _window = new StandInWindow();
                    _window.Show();
                    _window.BringToFront();
                }
                else if (_window != null && !_window.IsDisposed)
                {
                    _window.Hide();
                }
            }
        }

        public Presentations Presentations
        {
            get { return new Presentations(); }
        }

        public Presentation ActivePresentation
        {
            get
            {
                lock (Sync)
                {
                    if (Active == null)
                        throw new COMException("No presentation is open.");
                    return Active;
                }
            }
        }

        public DocumentWindow ActiveWindow
        {
            get { return new DocumentWindow(ActivePresentation); }
        }

        public DocumentWindows Windows
        {
            get { return new DocumentWindows(); }
        }

        public SlideShowWindows SlideShowWindows
        {
            get { return new SlideShowWindows(); }
        }

        public void Quit()
        {
            lock (Sync)
            {
                foreach (Presentation p in Opened.ToArray())
                    p.Close();
            }
        }
    }

    public class Presentations
    {
        public int Count
        {
            get { lock (Application.Sync) return Application.Opened.Count; }
        }

        public Presentation Item(int index)
        {
            lock (Application.Sync) return Application.Opened[index - 1];
        }

        public Presentation Open(string fileName)
        {
            return Open(fileName, 0, 0, -1);
        }

        /// <summary>
        /// ReadOnly, Untitled and WithWindow are MsoTriState values (-1 true, 0 false). A deck
        /// already open is returned as it is; one opened with a window becomes the active one.
        /// </summary>
        public Presentation Open(string fileName, int readOnly, int untitled, int withWindow)
        {
            string fullName = System.IO.Path.GetFullPath(fileName);
            lock (Application.Sync)
            {
                Presentation pres = Application.Opened.Find(p => string.Equals(p.FullName, fullName, StringComparison.OrdinalIgnoreCase));
                if (pres == null)
                {
                    pres = new Presentation(fullName);
                    DeckFile.Read(pres, fullName);
                    Application.Opened.Add(pres);
                }
                if (withWindow != 0)
                {
                    pres.HasWindow = true;
                    if (pres.SelectedIndex == 0 && pres.SlideList.Count > 0)
                        pres.SelectedIndex = 1;
                    Application.Active = pres;
                }
                return pres;
            }
        }
    }

    /// <summary>A presentation's window in normal view.</summary>
    public class DocumentWindow
    {
        private readonly Presentation _pres;

        internal DocumentWindow(Presentation pres)
        {
            _pres = pres;
        }

        public Presentation Presentation
        {
            get { return _pres; }
        }

        public View View
        {
            get { return new View(_pres); }
        }
    }

    public class DocumentWindows
    {
        private static List<Presentation> WithWindow()
        {
            return Application.Opened.FindAll(p => p.HasWindow);
        }

        public int Count
        {
            get { lock (Application.Sync) return WithWindow().Count; }
        }

        public DocumentWindow Item(int index)
        {
            lock (Application.Sync) return new DocumentWindow(WithWindow()[index - 1]);
        }
    }

    /// <summary>The normal view: the slide selected in the window.</summary>
    public class View
    {
        private readonly Presentation _pres;

        internal View(Presentation pres)
        {
            _pres = pres;
        }

        public Slide Slide
        {
            get
            {
                lock (Application.Sync)
                {
                    if (_pres.SelectedIndex < 1 || _pres.SelectedIndex > _pres.SlideList.Count)
                        throw new COMException("No slide is selected.");
                    return _pres.SlideList[_pres.SelectedIndex - 1];
                }
            }
        }

        /// <summary>Selects the slide at the 1-based index and makes its window the active one.</summary>
        public void GotoSlide(int index)
        {
            lock (Application.Sync)
            {
                if (index < 1 || index > _pres.SlideList.Count)
                    throw new COMException("Slide index out of range.");
                _pres.SelectedIndex = index;
                Application.Active = _pres;
            }
        }
    }

    public class SlideShowSettings
    {
        private readonly Presentation _pres;

        internal SlideShowSettings(Presentation pres)
        {
            _pres = pres;
        }

        /// <summary>Starts the show at the slide selected in the window (or the first).</summary>
        public SlideShowWindow Run()
        {
            lock (Application.Sync)
            {
                if (_pres.SlideList.Count == 0)
                    throw new COMException("The presentation has no slides.");
                Application.Show = new SlideShowWindow(_pres, Math.Max(1, _pres.SelectedIndex));
                return Application.Show;
            }
        }
    }

    public class SlideShowWindows
    {
        public int Count
        {
            get { lock (Application.Sync) return Application.Show == null ? 0 : 1; }
        }

        public SlideShowWindow Item(int index)
        {
            lock (Application.Sync)
            {
                if (Application.Show == null || index != 1)
                    throw new COMException("No slide show is running.");
                return Application.Show;
            }
        }
    }

    public class SlideShowWindow
    {
        private readonly Presentation _pres;
        internal int Index;

        internal SlideShowWindow(Presentation pres, int index)
        {
            _pres = pres;
            Index = index;
        }

        public Presentation Presentation
        {
            get { return _pres; }
        }

        public SlideShowView View
        {
            get { return new SlideShowView(this); }
        }
    }

    /// <summary>The running show: the slide on screen.</summary>
    public class SlideShowView
    {
        private readonly SlideShowWindow _show;

        internal SlideShowView(SlideShowWindow show)
        {
            _show = show;
        }

        public Slide Slide
        {
            get { lock (Application.Sync) return _show.Presentation.SlideList[_show.Index - 1]; }
        }

        public void GotoSlide(int index)
        {
            lock (Application.Sync)
            {
                if (index < 1 || index > _show.Presentation.SlideList.Count)
                    throw new COMException("Slide index out of range.");
                _show.Index = index;
            }
        }

        /// <summary>Ends the show; the window keeps the slide the show was on.</summary>
        public void Exit()
        {
            lock (Application.Sync)
            {
                if (Application.Show == _show)
                {
                    _show.Presentation.SelectedIndex = _show.Index;
                    Application.Show = null;
                }
            }
        }
    }
}
