/*
 * A WinForms base control for QA designer setting panels, built as a template-method shell: each
 * public method forwards to a protected virtual hook that does nothing by default, and subclasses
 * override only the hooks they support. Init and Release share the _isInit flag, so OnInit and
 * OnRelease each run once per initialize/release cycle and in that order. AddTemplate is the one
 * concrete workflow. It reorders the current presentation's slides, lets the user pick a template
 * folder, parses that folder's template.txt into a PPTTemplate whose question and choice shapes
 * are grouped by question number, and passes the result to the design-time manager picked by the
 * template's QA mode id. QADesignerSelection is a plain holder of four flags that DoGetSelection
 * overrides can return.
 */
#region Namespaces

using System;
using System.Windows.Forms;
using System.IO;

using SysLib.Utils;
using SysLib.Reflection;

using TelreTor.Models;
using TelreTor.Domains;
using TelreTor.Services;
using TelreTor.Forms;

#endregion

namespace TelreTor.Controls
{
    public class QADesignerSettingControl : UserControl
    {
        /// <summary>
        /// True from the end of a successful Init until the next Release. It is set only after
        /// OnInit returns, so if OnInit throws, the control stays uninitialized and Init can be
        /// called again.
        /// </summary>
        private bool _isInit = false;

        #region Events

        /// <summary>
        /// Subscribers are notified through RaiseRequiredFocusEvent when the control wants its
        /// hosting form to take focus.
        /// </summary>
        public event EventHandler RequiredFocus;

        #endregion

        #region Methods

        /// <summary>
        /// Fires RequiredFocus only when the containing form is not already focused and someone has
        /// subscribed. It expects the control to be sited on a form when called, because the form
        /// found by FindForm is read directly.
        /// </summary>
        protected void RaiseRequiredFocusEvent()
        {
            Form frm = this.FindForm();
            if ((!frm.Focused) && (RequiredFocus != null))
            {
                // Sends this control as the sender and EventArgs.Empty as the arguments, through
                // DelegateInvoker rather than a direct delegate call.
                DelegateInvoker.Invoke(RequiredFocus, new object[] { this, EventArgs.Empty });
            }
        }

        /// <summary>
        /// Lifecycle and model hooks with empty bodies. On the base class the matching public
        /// methods are no-ops, and overrides decide what each one means.
        /// </summary>
        protected virtual void OnInit()
        { }

        protected virtual void OnRelease()
        { }

        protected virtual void OnUpdateModel(QuestionSlide model)
        { }

        protected virtual void OnClearModel()
        { }

        protected virtual void OnRefreshModel()
        { }

        /// <summary>
        /// Hooks behind MarkAsQuestionSlide, UnmarkQuestionSlide, SetAsAnswer and UnmarkAnswer.
        /// They default to doing nothing.
        /// </summary>
        protected virtual void DoMarkAsQuestionSlide()
        {}

        protected virtual void DoUnmarkQuestionSlide()
        {}

        protected virtual void DoSetAsAnswer()
        {}

        protected virtual void DoUnmarkAnswer()
        {}

        #endregion

        #region Methods

        /// <summary>
        /// The default returns null, so callers of GetSelection must handle a null result from
        /// panels that do not override this.
        /// </summary>
        protected virtual QADesignerSelection DoGetSelection()
        {
            return null;
        }

        protected virtual void DoVerifyGUI()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Idempotent: a second Init without an intervening Release returns early and does not run
        /// OnInit again.
        /// </summary>
        public void Init()
        {
            if (_isInit)
            {
                return;
            }
            
            this.OnInit();
            
            _isInit = true;
        }

        /// <summary>
        /// Does nothing unless Init has completed. The flag is cleared before OnRelease runs, so
        /// even if OnRelease throws, a repeated Release will not call it a second time.
        /// </summary>
        public void Release()
        {
            if (!_isInit)
            {
                return;
            }

            _isInit = false;

            this.OnRelease();
        }

        public bool IsInit
        {
            get
            {
                return _isInit;
            }
        }

        /// <summary>
        /// Passes the model to the subclass unchanged, with no check of its own.
        /// </summary>
        public void UpdateModel(QuestionSlide model)
        {
            this.OnUpdateModel(model);
        }

        public void ClearModel()
        {
            this.OnClearModel();
        }

        public void RefreshModel()
        {
            this.OnRefreshModel();
        }
  
        /// <summary>
        /// The Show*Window helpers all delegate to the WindowService singleton with a WindowType;
        /// the control keeps no window state itself.
        /// </summary>
        public void ShowGraphWindow()
        {
            WindowService.Instance.ShowWindow(WindowType.Graph);
        }

        public void ShowReportWindow()
        {
            WindowService.Instance.ShowWindow(WindowType.Report);
        }

        public void ShowContestWindow()
        {
            WindowService.Instance.ShowWindow(WindowType.Contest);
        }

        public void MarkAsQuestionSlide()
        {
            this.DoMarkAsQuestionSlide();
        }
        
        public void UnmarkQuestionSlide()
        {
            this.DoUnmarkQuestionSlide();
        }

        public void SetAsAnswer()
        {
            this.DoSetAsAnswer();
        }
        
        public void UnmarkAnswer()
        {
            this.DoUnmarkAnswer();
        }

        /// <summary>
        /// The steps run in a fixed order: reorder slides, choose a folder, parse template.txt,
        /// then register the template. A reorder failure stops everything before the dialog opens,
        /// and a cancelled dialog or an incomplete folder ends the method with nothing added.
        /// </summary>
        public void AddTemplate()
        {
            Presentation presentation = ProjectService.Instance.CurrentPresentation;

            // ReorderSlides sets this out parameter itself, so the starting value never decides
            // whether the early return happens.
            bool hasError = true;

            QAService.Instance.ReorderSlides(presentation, out hasError);
            if (hasError)
            {
                // The message box is owned by the shared Designer form, so it stays modal to that
                // window.
                System.Windows.Forms.MessageBox.Show(FormShares.Instance.Designer, "Detected error in Power Point to reorder slide. Please try again.", "TelreTor Manager");
                return;
            }

            // An empty string means nothing was chosen. It stays empty unless the dialog returns
            // OK.
            string templateFilePath = string.Empty;
            QATemplateBrowser dlg = new QATemplateBrowser();
            dlg.LoadTemplates();

            if (dlg.ShowDialog(FormShares.Instance.Designer) == System.Windows.Forms.DialogResult.OK)
            {
                templateFilePath = dlg.SelectedTemplatePath;
            }

            // The chosen path is copied out before disposal, and the dialog is disposed whether or
            // not the user confirmed. Any error from Dispose is swallowed.
            if (dlg != null)
            {
                try
                {
                    dlg.Dispose();
                }
                catch
                { }
            }
            dlg = null;

            // The chosen folder must hold both template.ppt and template.txt; if either is
            // missing, the method returns silently.
            if (templateFilePath != string.Empty)
            {
                string pptTemplatePath = Path.Combine(templateFilePath, "template.ppt");
                string infoTemplatePath = Path.Combine(templateFilePath, "template.txt");

                if (File.Exists(pptTemplatePath) && File.Exists(infoTemplatePath))
                {
                    PPTTemplate template = new PPTTemplate();
                    StreamReader sr = System.IO.File.OpenText(infoTemplatePath);
                    if (sr != null)
                    {
                        string line = string.Empty;
                        // Each non-blank line is trimmed and split on ':' or ';' with empty tokens
                        // dropped, and the first token is the command, matched without regard to
                        // case. For example, "q;2;Title;0" gives ["q","2","Title","0"]. Because
                        // empty tokens are removed, "Q::Title:0" shrinks to three tokens and is
                        // skipped. The command token is not trimmed, so a line such as "T :3" does
                        // not match any command. Lines with unrecognised commands are ignored.
                        while (!sr.EndOfStream)
                        {
                            line = sr.ReadLine().Trim();
                            if (line == string.Empty)
                            {
                                continue;
                            }
                            string[] texts = line.Split(new char[] { ':', ';' }, StringSplitOptions.RemoveEmptyEntries);
                            if ((texts == null) || (texts.Length == 0))
                            {
                                continue;
                            }
                            string command = texts[0].ToUpper();
                            // A T line sets the QA mode id, so "T:3" gives 3, and a later T line
                            // overwrites an earlier one. A value that passes IsNumber but does not
                            // fit in a short, such as 40000, makes Convert throw, and the mode id
                            // becomes 0.
                            if (command == "T")
                            {
                                if (texts.Length >= 2)
                                {
                                    string qaModeIdText = texts[1].Trim();
                                    if (qaModeIdText != string.Empty)
                                    {
                                        if (StringUtils.IsNumber(qaModeIdText))
                                        {
                                            try
                                            {
                                                template.QAModeId = Convert.ToInt16(qaModeIdText);
                                            }
                                            catch
                                            {
                                                template.QAModeId = 0;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (command == "Q")
                            {
                                // A Q line needs at least four tokens; any extra tokens are
                                // ignored. The question number is not pre-checked with IsNumber,
                                // so a non-numeric or out-of-range value is caught by its
                                // conversion and sets isError. The line index must pass IsNumber
                                // and also fit in a short.
                                if (texts.Length >= 4)
                                {
                                    string questionNoText = texts[1].Trim();
                                    if (questionNoText != string.Empty)
                                    {
                                        string shapeName = texts[2].Trim();
                                        if (shapeName != string.Empty)
                                        {
                                            string lineIndexText = texts[3].Trim();
                                            if (lineIndexText != string.Empty)
                                            {
                                                if (StringUtils.IsNumber(lineIndexText))
                                                {
                                                    short questionNo = 1;
                                                    bool isError = false;
                                                    ShapeTemplate shape = new ShapeTemplate();
                                                    shape.Tag = ShapeTag.Q;

                                                    try
                                                    {
                                                        questionNo = Convert.ToInt16(questionNoText);
                                                    }
                                                    catch
                                                    {
                                                        questionNo = 1;
                                                        isError = true;
                                                    }

                                                    shape.ShapeName = shapeName;

                                                    try
                                                    {
                                                        shape.LineIndex = Convert.ToInt16(lineIndexText);
                                                    }
                                                    catch
                                                    {
                                                        shape.LineIndex = -1;
                                                        isError = true;
                                                    }

                                                    // A shape is added only when both numbers converted.
                                                    // Shapes with the same question number are collected
                                                    // into one SlideTemplate found through
                                                    // template.Find; the first time a number appears, a
                                                    // new slide is created and appended. For example,
                                                    // "Q:1:Title:0" followed by "C:1:Choices:2" puts
                                                    // both shapes on slide 1 in file order, Q first.
                                                    if (!isError)
                                                    {
                                                        SlideTemplate slideTemp = template.Find(questionNo);
                                                        if (slideTemp == null)
                                                        {
                                                            slideTemp = new SlideTemplate();
                                                            slideTemp.QuestionNo = questionNo;
                                                            template.Slides.Add(slideTemp);
                                                        }

                                                        if (slideTemp != null)
                                                        {
                                                            slideTemp.Shapes.Add(shape);
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                            else if (command == "C")
                            {
                                // A C line is parsed exactly like a Q line, with the same
                                // four-token minimum, the same conversions and the same grouping,
                                // but its shape is tagged ShapeTag.C.
                                if (texts.Length >= 4)
                                {
                                    string questionNoText = texts[1].Trim();
                                    if (questionNoText != string.Empty)
                                    {
                                        string shapeName = texts[2].Trim();
                                        if (shapeName != string.Empty)
                                        {
                                            string lineIndexText = texts[3].Trim();
                                            if (lineIndexText != string.Empty)
                                            {
                                                if (StringUtils.IsNumber(lineIndexText))
                                                {
                                                    short questionNo = 1;
                                                    bool isError = false;
                                                    ShapeTemplate shape = new ShapeTemplate();
                                                    shape.Tag = ShapeTag.C;

                                                    try
                                                    {
                                                        questionNo = Convert.ToInt16(questionNoText);
                                                    }
                                                    catch
                                                    {
                                                        questionNo = 1;
                                                        isError = true;
                                                    }

                                                    shape.ShapeName = shapeName;

                                                    try
                                                    {
                                                        shape.LineIndex = Convert.ToInt16(lineIndexText);
                                                    }
                                                    catch
                                                    {
                                                        shape.LineIndex = -1;
                                                        isError = true;
                                                    }

                                                    if (!isError)
                                                    {
                                                        SlideTemplate slideTemp = template.Find(questionNo);
                                                        if (slideTemp == null)
                                                        {
                                                            slideTemp = new SlideTemplate();
                                                            slideTemp.QuestionNo = questionNo;
                                                            template.Slides.Add(slideTemp);
                                                        }

                                                        if (slideTemp != null)
                                                        {
                                                            slideTemp.Shapes.Add(shape);
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }

                        // The reader is closed and disposed only after every line has been read,
                        // and any exceptions from Close or Dispose are swallowed.
                        try
                        {
                            sr.Close();
                        }
                        catch
                        {}

                        try
                        {
                            sr.Dispose();
                        }
                        catch
                        {}

                        sr = null;
                    }

                    if (template != null)
                    {
                        // The stored template file is the .ppt inside the chosen folder. If no
                        // manager is registered for the parsed QAModeId, or that manager has no
                        // DesignTime, the parsed template is dropped without any message.
                        template.TemplateFileName = pptTemplatePath;
                        IQAServiceManager manager = QAService.Instance.GetManager(template.QAModeId);
                        if ((manager != null) && (manager.DesignTime != null))
                        {
                            manager.DesignTime.AddTemplate(template);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns whatever the subclass builds, which is null on the base class.
        /// </summary>
        public QADesignerSelection GetSelection()
        {
            return this.DoGetSelection();
        }

        /// <summary>
        /// Forwards to the DoVerifyGUI hook, which is empty on the base class.
        /// </summary>
        public void VerifyGUI()
        {
            this.DoVerifyGUI();
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// Designer-style layout that sets only the control's name and a default size of 157 by
        /// 150.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QADesignerSettingControl
            // 
            this.Name = "QADesignerSettingControl";
            this.Size = new System.Drawing.Size(157, 150);
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// A mutable set of four independent flags. The setters do not tie HasSelection to the other
    /// three, so any combination can be stored, and keeping them consistent is up to whoever fills
    /// the object.
    /// </summary>
    public class QADesignerSelection
    {
        private bool _hasSelection = false;
        private bool _isQSelected = false;
        private bool _isCSelected = false;
        private bool _isASelected = false;

        public QADesignerSelection()
        { }

        public bool HasSelection
        {
            get
            {
                return _hasSelection;
            }
            set
            {
                _hasSelection = value;
            }
        }
        /// <summary>
        /// Reports whether a question shape is selected; the property name is spelled as shown, and
        /// callers must use that exact spelling.
        /// </summary>
        public bool IsQusetionSelected
        {
            get
            {
                return _isQSelected;
            }
            set
            {
                _isQSelected = value;
            }
        }
        public bool IsChoiceSelected
        {
            get
            {
                return _isCSelected;
            }
            set
            {
                _isCSelected = value;
            }
        }
        public bool IsAnswerSelected
        {
            get
            {
                return _isASelected;
            }
            set
            {
                _isASelected = value;
            }
        }
    }
}
