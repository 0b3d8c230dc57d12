/*
 * Edits one question slide. A tool strip at the top picks the question-management mode and runs
 * the mark, unmark, answer, template and graph actions. A fill panel hosts the designer control
 * that the current manager supplies, and a shape view sits under a splitter at the bottom. Init
 * styles the strip, subscribes to the QAService events and fills the mode drop-down, and Release
 * undoes all of that. Model and manager changes go through UpdateComboBoxItem, which swaps the
 * hosted control when the manager id changes. VerifyGui then recomputes the button states through
 * LicenseService, and it reverts mode 3 on a slide that is not yet in the database.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using SysLib.Controls;
using SysLib.Reflection;
using SysLib.Services;
using TelreTor.Models;
using TelreTor.Services;
using WindowType = TelreTor.WindowType;

#endregion

namespace TelreTor.Controls
{
    /// <summary>
    /// Question and Answer design view
    /// </summary>
    /// <inherit cref="System.Windows.Forms.UserControl" />
    public class QADesignView : UserControl
    {
        #region Properties
        /// <summary>
        /// Attached Question and Answer model
        /// </summary>
        QuestionSlide _QAmodel;
        /// <summary>
        /// Throttles the window-visibility and selection part of VerifyGui so that it runs at most
        /// once every 750 ms.
        /// </summary>
        System.DateTime _lastCheckWindowTime = DateTime.Now;

        /// <summary>
        /// Designer control taken from the current manager's Controls and docked into pa1. It is
        /// null when there is no manager or the manager supplies none, and every toolbar action
        /// then does nothing.
        /// </summary>
        QADesignerSettingControl _settingControl;
        /// <summary>
        /// True only while tsAddTemplate_Click runs AddTemplate, so that VerifyGui does not count
        /// or revert mode 3 during template insertion.
        /// </summary>
        bool _onAddTemplate = false;
        /// <summary>
        /// Counts consecutive VerifyGui calls that saw mode 3 on an unsaved slide. Calls one to
        /// five raise it from 0 to 5, and the sixth sees 5 &gt; 4 and reverts silently, which
        /// resets it to 0.
        /// </summary>
        int _check2Dcounter = 0;
        /// <summary>
        /// Backing id of the manager whose control is hosted. -1 means no manager.
        /// </summary>
        int __currManagerId = -1;
        int _currManagerId
        {
            get { return __currManagerId; }
            // An actual change to id 3 shows the warning with its message only when a model is
            // loaded, the model is not InDatabase, and a menu click caused the change.
            // ShowWarning2DMode re-enters UpdateComboBoxItem with the default manager, so this
            // setter can run again before it returns.
            set
            {
                if (__currManagerId != value)
                {
                    __currManagerId = value;
                    if (__currManagerId == 3)
                    {
                        bool onDesign = (_QAmodel != null);
                        bool onPP = (onDesign && _QAmodel.InDatabase);
                        if (onDesign && !onPP && _comboSelectByUser)
                        {
                            ShowWarning2DMode(true);
                        }
                    }
                    // The user-selection flag is used up by the first real id change, whether or
                    // not a warning was shown, so later programmatic changes never show the
                    // message.
                    _comboSelectByUser = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Minimum height in pixels that VerifyPaneSize enforces on both panes.
        /// </summary>
        int minSize = 100;
        /// <summary>
        /// Styling helper for treeTool. It is created by InitializeExtender and released by
        /// FreeExtender.
        /// </summary>
        vtExtender _vtExtender;

        /// <summary>
        /// Free from colaboration with extender
        /// </summary>
        public void FreeExtender()
        {
            if (_vtExtender != null)
            {
                // Errors from Dispose are swallowed so that the field is still cleared and Release
                // can finish.
                try { _vtExtender.Dispose(); }
                catch { }
            }
            _vtExtender = null;
        }
        /// <summary>
        /// Must run before InitializeToolTips and Carbon, because both dereference _vtExtender
        /// without a null check.
        /// </summary>
        void InitializeExtender()
        {
            //Controls
            _vtExtender = new vtExtender();
            _vtExtender.Add(this.treeTool);
            _vtExtender.UseCustomToolTips(this.treeTool);
            _vtExtender.ToolTipDelayTime = 500;
            _vtExtender.ToolTipVisibleTime = 10000;

        }
        /// <summary>
        /// Only tsShowHideGraph and tsHelp among the later buttons get titles here. Other items
        /// keep the ToolTipText set in InitializeComponent.
        /// </summary>
        void InitializeToolTips()
        {
            _vtExtender.ToolTipTitle(tsMarkQ, "Set as question.");
            _vtExtender.ToolTipTitle(tsUnmarkQ, "Unmark question.");
            _vtExtender.ToolTipTitle(tsSetAnswer, "Set as answer.");

            _vtExtender.ToolTipTitle(tsAddTemplate, "Add Template");

            _vtExtender.ToolTipTitle(tsShowHideGraph, "Graph");

            _vtExtender.ToolTipTitle(tsHelp, "Help");
        }
        /// <summary>
        /// Applies a light graphite palette. The blend pairs each position with a factor, so the
        /// gradient is 20% along at 40% of the width, half at the middle, full at 80%, and back to
        /// 0.6 at the edge.
        /// </summary>
        void resetStrip()
        {
            Blend f = new Blend();
            f.Positions = new float[5] { 0, .4f, .5f, .8f, 1f };
            f.Factors = new float[5] { 0, 0.2f, .5f, 1, 0.6f };
            _vtExtender.ToolStripGradientBlend = f;
            _vtExtender.StatusStripGradientBlend = f;
            _vtExtender.MenuStripGradientBlend = f;

            _vtExtender.MenuBackGroundColor = Color.FromArgb(255, 245, 245, 245);
            _vtExtender.MenuForeColor = Color.DarkGray;
            _vtExtender.MenuFocusedForeColor = Color.Black;
            _vtExtender.MenuImageMarginGradientBegin = Color.FromArgb(255, 245, 245, 245);
            _vtExtender.MenuImageMarginGradientEnd = Color.FromArgb(255, 245, 245, 245);
            _vtExtender.MenuItemForeColor = Color.DarkGray;
            _vtExtender.MenuItemFocusedForeColor = Color.Black;
            _vtExtender.MenuStyle = MenuType.Graphite;

            _vtExtender.ButtonBorderColor = Color.DarkGray;

            _vtExtender.ButtonGradientBegin = Color.Silver;
            _vtExtender.ButtonGradientEnd = Color.Black;
            _vtExtender.ButtonForeColor = Color.Black;
            _vtExtender.ButtonFocusedForeColor = Color.CornflowerBlue;
        }
        /// <summary>
        /// Applies the dark carbon palette and background image, then repaints the strip so the new
        /// colours show at once.
        /// </summary>
        void Carbon()
        {
            treeTool.BackgroundImage = vtImages.SystemBlue2;
            _vtExtender.ButtonGradientBegin = Color.Black;
            _vtExtender.ButtonGradientEnd = Color.FromArgb(255, 111, 111, 111);
            _vtExtender.DropArrowColor = Color.White;
            _vtExtender.SeperatorInnerColor = Color.FromArgb(255, Color.Silver);
            _vtExtender.SeperatorOuterColor = Color.FromArgb(255, Color.Silver);
            _vtExtender.MenuStripBorderColor = Color.Silver;
            _vtExtender.ToolStripBorderColor = Color.Silver;
            _vtExtender.StatusStripBorderColor = Color.Silver;

            _vtExtender.MenuStyle = MenuType.Carbon;
            _vtExtender.MenuBackGroundColor = Color.FromArgb(255, 74, 74, 74);
            _vtExtender.MenuForeColor = Color.White;
            _vtExtender.MenuFocusedForeColor = Color.LightSkyBlue;
            _vtExtender.MenuImageMarginGradientBegin = Color.FromArgb(255, 42, 42, 42);
            _vtExtender.MenuItemForeColor = Color.White;
            _vtExtender.MenuItemFocusedForeColor = Color.LightSkyBlue;
            _vtExtender.ToolTipUseIcon = true;
            _vtExtender.ToolTipGradientBegin = Color.Silver;
            _vtExtender.ToolTipGradientEnd = Color.Black;
            _vtExtender.ToolTipForeColor = Color.White;
            refreshStrip();
        }
        void refreshStrip()
        {
            treeTool.Refresh();
        }
        #region Help Methods
        /// <summary>
        /// Recomputes the mode label and the enabled state of each button from the current manager,
        /// the model and the hosted control's selection. It is called after every model or manager
        /// change.
        /// </summary>
        void VerifyGui()
        {
            IQAServiceManager manager = QAService.Instance.CurrentManager;

            bool hasManager = (manager != null);
            bool hasQuestion = (_QAmodel != null);
            bool isQuestion = hasQuestion && _QAmodel.InDatabase;

            // Mode 3 with an unsaved slide, outside template insertion and not chosen by the user,
            // skips all GUI updates. The fallback to the default manager only happens on the sixth
            // such call in a row.
            if (manager != null && manager.Info.Id == 3 && _QAmodel != null && !_QAmodel.InDatabase && !_onAddTemplate && !_comboSelectByUser)
            {
                if (_check2Dcounter > 4)
                {
                    ShowWarning2DMode(false);
                    return;
                }
                _check2Dcounter++;
                return;
            }



            // Marking needs a loaded slide that is not yet a question, plus the manager option.
            // Unmarking and answering need a slide that already is one.
            bool allowMarkSlide = hasQuestion && !isQuestion;
            bool allowMarkSlideItem = hasQuestion && !isQuestion && manager != null && manager.Options != null && manager.Options.AllowMarkSlide;
            bool allowUnmarkSlide = hasQuestion && isQuestion && manager != null && manager.Options != null && manager.Options.AllowUnmarkSlide;

            bool setAnswer = hasManager && hasQuestion && isQuestion && manager != null && manager.Options != null && manager.Options.HasAnswer;

            bool hasSelection = false;
            bool isQuestionSelected = false;
            bool isAnswerSelected = false;

            if (treeTool.Enabled != hasQuestion)
            {
                treeTool.Enabled = hasQuestion;
            }

            if (tsQTypes.Enabled != allowMarkSlide)
            {
                tsQTypes.Enabled = allowMarkSlide;
            }


            // Mode name handed to LicenseService with every button. It stays empty when the
            // manager id is not 1, 2 or 3, or when no manager exists.
            string s2 = string.Empty;
            if (hasManager)
            {
                if (tsQTypes.Image != manager.Info.Image)
                {
                    tsQTypes.Image = manager.Info.Image;
                }
                if (tsQTypes.Text != manager.Info.Description)
                {
                    tsQTypes.Text = manager.Info.Description;
                }

                //Update Helps messages
                if (manager.Info.Id == 1)
                {
                    // help: standard mode
                    s2 = "Standard Mode";
                }
                else if (manager.Info.Id == 2)
                {
                    // help: openend mode
                    s2 = "Opened End Mode";
                }
                else if (manager.Info.Id == 3)
                {
                    //help 2d mode
                    s2 = "2D Mode";
                }


            }
            else
            {
                // With no current manager, the label falls back to the default manager, or to a
                // placeholder text if there is none.
                if (QAService.Instance.DefaultManager != null)
                {
                    if (tsQTypes.Image != QAService.Instance.DefaultManager.Info.Image)
                    {
                        tsQTypes.Image = QAService.Instance.DefaultManager.Info.Image;
                    }
                    if (tsQTypes.Text != QAService.Instance.DefaultManager.Info.Description)
                    {
                        tsQTypes.Text = QAService.Instance.DefaultManager.Info.Description;
                    }
                    if (QAService.Instance.DefaultManager.Info.Id == 1)
                    {
                        // help: standard mode
                        s2 = "Standard Mode";
                    }
                    else if (QAService.Instance.DefaultManager.Info.Id == 2)
                    {
                        // help: openend mode
                        s2 = "Opened End Mode";
                    }
                    else if (QAService.Instance.DefaultManager.Info.Id == 3)
                    {
                        //help 2d mode
                        s2 = "2D Mode";
                    }
                }
                else
                {
                    if (tsQTypes.Image != null)
                    {
                        tsQTypes.Image = null;
                    }
                    if (tsQTypes.Text != "[No Question Management Add In]")
                    {
                        tsQTypes.Text = "[No Question Management Add In]";
                    }
                }
            }


            // Enabled states are not set directly. Each button and its wanted state go to
            // LicenseService together with the mode name.
            LicenseService.Instance.Verify(s2, new object[] { this.tsMarkQ, allowMarkSlideItem });
            LicenseService.Instance.Verify(s2, new object[] { this.tsUnmarkQ, allowUnmarkSlide });
            LicenseService.Instance.Verify(s2, new object[] { this.tsSetAnswer, setAnswer });
            // tsAddTemplate is sent only when its Enabled differs from hasQuestion, so repeated
            // calls do not re-verify it.
            if (this.tsAddTemplate.Enabled != hasQuestion)
            {
                LicenseService.Instance.Verify(s2, new object[] { this.tsAddTemplate, hasQuestion });
            }
            if ((DateTime.Now - _lastCheckWindowTime).TotalMilliseconds > 750)
            {
                // A window button is offered only while the strip is enabled and its window is not
                // already showing.
                bool graphEnabled = (treeTool.Enabled && !WindowService.Instance.IsVisible(WindowType.Graph));
                LicenseService.Instance.Verify(s2, new object[] { this.tsShowHideGraph, graphEnabled });
                bool reportEnabled = (treeTool.Enabled && !WindowService.Instance.IsVisible(WindowType.Report));
                LicenseService.Instance.Verify(s2, new object[] { this.tsShowHideReport, reportEnabled });
                bool contestEnabled = (treeTool.Enabled && !WindowService.Instance.IsVisible(WindowType.Contest));
                LicenseService.Instance.Verify(s2, new object[] { this.tsShowHideContest, contestEnabled });

                if (_settingControl != null)
                {
                    _settingControl.VerifyGUI();
                }
                // The selection is read after the hosted control refreshes its own GUI. It counts
                // only for a slide that is already a question.
                QADesignerSelection selection = (_settingControl == null) ? null : _settingControl.GetSelection();
                if (selection != null && selection.HasSelection && hasQuestion && isQuestion)
                {
                    hasSelection = selection.HasSelection;
                    isQuestionSelected = selection.IsQusetionSelected;
                    isAnswerSelected = selection.IsAnswerSelected;
                }
                // This narrower rule overrides the tsSetAnswer state sent above. For example, with
                // HasAnswer true but the question text selected, the button ends disabled.
                bool answerEnabled = (hasQuestion && isQuestion && hasSelection && !isQuestionSelected && !isAnswerSelected && setAnswer);
                LicenseService.Instance.Verify(s2, new object[] { this.tsSetAnswer, answerEnabled });
                _lastCheckWindowTime = DateTime.Now;
            }

        }

        /// <summary>
        /// The manager is stored in Tag so that mnuItem_Click can recover it from the clicked item.
        /// </summary>
        void AddQuestionType(Image img, string text, object tag)
        {
            var item = new ToolStripMenuItem();
            item.Image = img;
            item.Text = text;
            item.Tag = tag;
            item.Click += new EventHandler(mnuItem_Click);
            tsQTypes.DropDownItems.Add(item);
        }

        /// <summary>
        /// Rebuilds the mode drop-down from the registered entry points. The first entry with a
        /// null Manager ends the whole method, skipping the later entries and the final VerifyGui.
        /// </summary>
        void LoadQAList()
        {
            var mgrs = QAService.Instance.EntryPoints;
            tsQTypes.DropDownItems.Clear();
            if (mgrs != null && mgrs.Count > 0)
            {
                foreach (var m in mgrs)
                {
                    if (m.Manager == null)
                    {
                        return;
                    }
                    AddQuestionType(m.Manager.Info.Image, m.Manager.Info.Description, m.Manager);
                }
            }

            VerifyGui();
        }


        /// <summary>
        /// Hides chkType if it is visible and records it as true in wins. Windows that are not
        /// visible are left out of the map.
        /// </summary>
        void SaveVisible(Dictionary<WindowType, bool> wins, WindowType chkType)
        {
            if (wins == null)
            {
                return;
            }
            if (WindowService.Instance.IsVisible(chkType))
            {
                if (!wins.ContainsKey(chkType))
                {
                    wins.Add(chkType, true);
                }
                else
                {
                    wins[chkType] = true;
                }
                WindowService.Instance.HideWindow(chkType);
            }
        }

        /// <summary>
        /// Shows chkType again only if SaveVisible recorded it as true in this same map.
        /// </summary>
        void RestoreVisible(Dictionary<WindowType, bool> wins, WindowType chkType)
        {
            if (wins == null)
            {
                return;
            }
            if (wins.ContainsKey(chkType))
            {
                if (wins[chkType])
                {
                    WindowService.Instance.ShowWindow(chkType);
                }
            }
        }

        /// <summary>
        /// With a message, hides the receiver, options and graph windows around the modal box and
        /// then restores them. Either way it switches back to the default manager and resets the 2D
        /// counter.
        /// </summary>
        void ShowWarning2DMode(bool showMessage)
        {
            if (showMessage)
            {
                Dictionary<WindowType, bool> wins = null;
                wins = new Dictionary<WindowType, bool>();
                SaveVisible(wins, WindowType.Receiver);
                SaveVisible(wins, WindowType.Options);
                SaveVisible(wins, WindowType.Graph);

                string s1 = string.Empty;

                s1 += "If you want to add “2D Question” press icon “T” on tool bar " + Environment.NewLine;
                s1 += "and select 2D Question Please.";

                IWin32Window own = null;
                // If FindForm fails, the box is shown without an owner.
                try { own = this.FindForm(); }
                catch { own = null; }

                MessageBox.Show(own, s1, "TelreTor Manager");
                RestoreVisible(wins, WindowType.Receiver);
                RestoreVisible(wins, WindowType.Options);
                RestoreVisible(wins, WindowType.Graph);
            }
            UpdateComboBoxItem(QAService.Instance.DefaultManager);


            _check2Dcounter = 0;
        }

        void UpdateComboBoxItem(IQAServiceManager manager)
        {
            // Setting CurrentManager can re-enter this method through
            // Instance_CurrentManagerChanged. The label updates below still run for the manager
            // passed in.
            if (QAService.Instance.CurrentManager != manager)
            {
                QAService.Instance.CurrentManager = manager;
                // A 2D warning raised through CurrentManagerChanged has already switched back.
                if (manager != null && QAService.Instance.CurrentManager != manager)
                {
                    return;
                }
            }

            if (manager != null)
            {
                if (tsQTypes.Image != manager.Info.Image)
                {
                    tsQTypes.Image = manager.Info.Image;
                }
                if (tsQTypes.Text != manager.Info.Description)
                {
                    tsQTypes.Text = manager.Info.Description;
                }
                // tsSetAnswer.Enabled follows HasAnswer here, and VerifyGui may still narrow it
                // later.
                if (tsSetAnswer.Enabled != manager.Options.HasAnswer)
                {
                    tsSetAnswer.Enabled = manager.Options.HasAnswer;
                }
                // The hosted control is swapped only when the id changes, so repeated calls for
                // the same manager keep the current control and its state.
                if (_currManagerId != manager.Info.Id)
                {
                    _currManagerId = manager.Info.Id;
                    // Setting id 3 may have shown the 2D warning and re-entered this method with
                    // the default manager. That nested call already swapped the control, so this
                    // call stops.
                    if (_currManagerId != manager.Info.Id)
                    {
                        return;
                    }
                    if (_settingControl != null)
                    {
                        // The old control is unhooked before removal so that it can no longer
                        // raise RequiredFocus through this view.
                        _settingControl.RequiredFocus -= new EventHandler(_settingControl_RequiredFocus);

                        if (pa1.Controls.Contains(_settingControl))
                        {
                            pa1.Controls.Remove(_settingControl);
                        }
                    }
                    _settingControl = manager.Controls.DesignerControl;

                    if (_settingControl != null)
                    {
                        if (!pa1.Controls.Contains(_settingControl))
                        {
                            pa1.Controls.Add(_settingControl);
                            if (_settingControl.Parent != pa1)
                            {
                                _settingControl.Parent = pa1;
                            }
                            _settingControl.Dock = DockStyle.Fill;
                        }
                        // Init runs only once per control, even when the same manager is selected
                        // again later.
                        if (!_settingControl.IsInit)
                        {
                            _settingControl.Init();
                        }
                    }
                    if (_settingControl != null)
                    {
                        _settingControl.RequiredFocus += new EventHandler(_settingControl_RequiredFocus);
                    }

                    VerifyGui();
                }
            }
            else
            {
                if (tsQTypes.Image != null)
                {
                    tsQTypes.Image = null;
                }
                if (tsQTypes.Text != "[No Question Management Add In]")
                {
                    tsQTypes.Text = "[No Question Management Add In]";
                }
                if (tsSetAnswer.Enabled != false)
                {
                    tsSetAnswer.Enabled = false;
                }

                // With no manager, the control is unhooked and forgotten, and the id goes back to
                // -1 so that the next manager causes a swap.
                if (_settingControl != null)
                {
                    _settingControl.RequiredFocus -= new EventHandler(_settingControl_RequiredFocus);
                }
                _settingControl = null;
                _currManagerId = -1;

            }
        }

        /// <summary>
        /// True from a mode menu click until the next real manager id change. It enables the
        /// messaged warning in the setter and bypasses the silent 2D check in VerifyGui.
        /// </summary>
        bool _comboSelectByUser = false;

        /// <summary>
        /// Marks the change as user-driven before switching to the manager stored in the clicked
        /// item's Tag.
        /// </summary>
        void mnuItem_Click(object sender, EventArgs e)
        {
            _comboSelectByUser = true;
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            IQAServiceManager manager = item.Tag as IQAServiceManager;
            UpdateComboBoxItem(manager);
        }

        void Instance_CurrentManagerChanged(object sender, EventArgs e)
        {
            UpdateComboBoxItem(QAService.Instance.CurrentManager);
            VerifyGui();
        }

        /// <summary>
        /// VerifyGui runs before UpdateModel, so it still sees the previous model. The new model is
        /// checked on the next call.
        /// </summary>
        void Instance_DesignTimeModelUpdated(object sender, QAModelEventArgs e)
        {
            VerifyGui();
            UpdateModel(e.Current);
        }
        #endregion

        #region Events implementation

        /// <summary>
        /// Occurs when required focus
        /// </summary>
        public event EventHandler RequiredFocus;

        /// <summary>
        /// Keeps both panes at least minSize tall. With Height 469, splitter 4 and pa2 at 80, pa2
        /// becomes 100 and pa1 becomes 469 - 4 - 100 = 365. It skips when either pane is collapsed
        /// to 0 or less.
        /// </summary>
        void VerifyPaneSize()
        {
            if (pa2.Height <= 0 || pa1.Height <= 0) { return; }
            try
            {
                if (pa2.Height < minSize)
                {
                    pa2.Height = minSize;
                    pa1.Height = (this.Height - splitter1.Height) - minSize;
                }
                if (pa1.Height < minSize)
                {
                    pa1.Height = minSize;
                }
            }
            catch
            {
                // Any failure while resizing falls back to a 150-pixel bottom pane.
                pa2.Height = 150;
            }
            pa2.Refresh();
        }

        /// <summary>
        /// Forwards the hosted control's focus request as this view's RequiredFocus, with this view
        /// as sender.
        /// </summary>
        void _settingControl_RequiredFocus(object sender, EventArgs e)
        {
            if (RequiredFocus != null)
            {
                DelegateInvoker.Invoke(RequiredFocus, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Forwards the shape view's focus request in the same way.
        /// </summary>
        void pa2_RequiredFocus(object sender, EventArgs e)
        {
            if (RequiredFocus != null)
            {
                DelegateInvoker.Invoke(RequiredFocus, this, EventArgs.Empty);
            }
        }

        #endregion

        #region vt Methods (Constructors, Destructor)

        /// <summary>
        /// Create new question and answer design view
        /// </summary>
        public QADesignView()
        {
            // Only builds the child controls. Init must still be called before the view reacts to
            // QAService.
            InitializeComponent();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        /// <param name="disposing">true to realse the resource, false to ignore</param>
        protected override void Dispose(bool disposing)
        {
            // Runs only the standard disposal. Event subscriptions and the extender are released
            // by Release, not here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region vt Method

        /// <summary>
        /// Initialize the design view
        /// </summary>
        public void Init()
        {
            // The extender must exist before the tool tips and the Carbon theme are applied.
            InitializeExtender();
            InitializeToolTips();
            Carbon();

            pa2.Init();

            // These subscriptions keep the view alive from the QAService singleton until Release
            // removes them.
            QAService.Instance.CurrentManagerChanged += new EventHandler(Instance_CurrentManagerChanged);
            QAService.Instance.DesignTimeModelUpdated += new QAModelEventHandler(Instance_DesignTimeModelUpdated);


            // Fills the drop-down last, after the handlers are hooked, so the VerifyGui it ends
            // with sees a fully set-up view.
            LoadQAList();
        }

        /// <summary>
        /// Release event handlers
        /// </summary>
        public void Release()
        {
            // Removing a fresh delegate works because delegate equality compares target and
            // method, so it matches the one added in Init.
            QAService.Instance.DesignTimeModelUpdated -= new QAModelEventHandler(Instance_DesignTimeModelUpdated);
            QAService.Instance.CurrentManagerChanged -= new EventHandler(Instance_CurrentManagerChanged);

            if (_settingControl != null)
            {
                _settingControl.RequiredFocus -= new EventHandler(_settingControl_RequiredFocus);
                _settingControl.Release();
            }

            pa2.Release();

            FreeExtender();
        }

        /// <summary>
        /// Blocks nested UpdateModel calls while one is running, for example if the hosted control
        /// triggers DesignTimeModelUpdated.
        /// </summary>
        bool _onUpdateModel = false;
        /// <summary>
        /// Update Question and Answer model to design view
        /// </summary>
        /// <param name="model">The attached question and answer model</param>
        public void UpdateModel(QuestionSlide model)
        {
            if (_onUpdateModel)
            {
                return;
            }
            _onUpdateModel = true;
            _QAmodel = model;
            // With no current manager, the default manager is hosted, which may also make it
            // current through UpdateComboBoxItem.
            if (QAService.Instance.CurrentManager == null)
            {
                UpdateComboBoxItem(QAService.Instance.DefaultManager);
            }
            else
            {
                UpdateComboBoxItem(QAService.Instance.CurrentManager);
            }
            // The hosted control gets the model after any swap, so a newly hosted control sees it
            // too.
            if (_settingControl != null)
            {
                _settingControl.UpdateModel(model);
            }
            _onUpdateModel = false;
        }
        #endregion

        #region Control Events
        void QADesignView_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hovering over the tool strip asks the owner for focus.
        /// </summary>
        void treeTool_MouseEnter(object sender, EventArgs e)
        {
            if (RequiredFocus != null)
            {
                DelegateInvoker.Invoke(RequiredFocus, this, EventArgs.Empty);
            }
        }


        #region Buttons and MenuItems' Click Events

        /// <summary>
        /// Each toolbar action is delegated to the hosted control and does nothing when none is
        /// hosted.
        /// </summary>
        void tsMarkQ_Click(object sender, EventArgs e)
        {
            if (_settingControl != null)
            {
                _settingControl.MarkAsQuestionSlide();
            }
        }

        void tsUnmarkQ_Click(object sender, EventArgs e)
        {
            if (_settingControl != null)
            {
                _settingControl.UnmarkQuestionSlide();
            }
        }

        void tsSetAnswer_Click(object sender, EventArgs e)
        {
            if (_settingControl != null)
            {
                _settingControl.SetAsAnswer();
            }
        }

        void tsAddTemplate_Click(object sender, EventArgs e)
        {
            // A template can be added only while PowerPoint is in design view with a slide
            // selected, because the new slide goes below that slide.
            PowerPointMonitorStatus status = PowerPointService.Instance.Status;
            if (status == null || status.DisplayMode != SysLib.Office.PowerPoint.DisplayMode.Design || status.Slide == null)
            {
                MessageBox.Show(this.FindForm(), "Cannot add template to PowerPoint. Please choose slide before add template." + Environment.NewLine + "TelreTor Manager required users select the slide's position to insert template below selected slide.", "TelreTor Manager");
                return;
            }
            if (_settingControl != null)
            {
                // The flag covers only the AddTemplate call itself. An exception from it would
                // leave the flag set.
                _onAddTemplate = true;
                _settingControl.AddTemplate();
                _onAddTemplate = false;
            }
        }

        void tsShowHideGraph_Click(object sender, EventArgs e)
        {
            if (_settingControl != null)
            {
                _settingControl.ShowGraphWindow();
            }
        }

        void tsShowHideReport_Click(object sender, EventArgs e)
        {
            if (_settingControl != null)
            {
                _settingControl.ShowReportWindow();
            }
        }

        void tsHelp_Click(object sender, EventArgs e)
        {
            // Looks for the help file beside the executable and does nothing when it is absent.
            string helpFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TelreTor.Manager.v2.chm");
            if (File.Exists(helpFile))
            {
                Help.ShowHelp(null, helpFile);
            }
        }
        #endregion

        /// <summary>
        /// Moving the splitter re-checks the pane minimums.
        /// </summary>
        void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            VerifyPaneSize();
        }


        /// <summary>
        /// Resize and size changes both re-check the pane minimums after the base handlers run.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            VerifyPaneSize();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            VerifyPaneSize();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer-created fields. pa1 hosts the manager's designer control and pa2 is the shape
        /// view at the bottom.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PPTShapeView pa2;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ToolStrip treeTool;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSplitButton tsQTypes;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsMarkQ;
        private System.Windows.Forms.ToolStripButton tsUnmarkQ;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsSetAnswer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsAddTemplate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsShowHideGraph;
        private System.Windows.Forms.ToolStripButton tsShowHideReport;
        private System.Windows.Forms.ToolStripButton tsShowHideContest;
        private System.Windows.Forms.Panel pa1;
        private System.Windows.Forms.ToolStripButton tsHelp;

        /// <summary>
        /// Controls are docked in reverse order of addition. pa2 takes the bottom, the splitter
        /// sits above it, treeTool takes the top, and pa1 fills the rest. Several items start
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QADesignView));
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.treeTool = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tsQTypes = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMarkQ = new System.Windows.Forms.ToolStripButton();
            this.tsUnmarkQ = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSetAnswer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAddTemplate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsShowHideGraph = new System.Windows.Forms.ToolStripButton();
            this.tsShowHideReport = new System.Windows.Forms.ToolStripButton();
            this.tsShowHideContest = new System.Windows.Forms.ToolStripButton();
            this.tsHelp = new System.Windows.Forms.ToolStripButton();
            this.pa1 = new System.Windows.Forms.Panel();
            this.pa2 = new PPTShapeView();
            this.treeTool.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 266);
            this.splitter1.Margin = new System.Windows.Forms.Padding(4);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(487, 4);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // treeTool
            // 
            this.treeTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tsQTypes,
            this.toolStripSeparator1,
            this.tsMarkQ,
            this.tsUnmarkQ,
            this.toolStripSeparator3,
            this.tsSetAnswer,
            this.toolStripSeparator2,
            this.tsAddTemplate,
            this.toolStripSeparator4,
            this.tsShowHideGraph,
            this.tsShowHideReport,
            this.tsShowHideContest,
            this.tsHelp});
            this.treeTool.Location = new System.Drawing.Point(0, 0);
            this.treeTool.Name = "treeTool";
            this.treeTool.Size = new System.Drawing.Size(487, 25);
            this.treeTool.TabIndex = 15;
            this.treeTool.Text = "toolStrip1";
            this.treeTool.MouseEnter += new System.EventHandler(this.treeTool_MouseEnter);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(48, 22);
            this.toolStripLabel1.Text = "Mode";
            // 
            // tsQTypes
            // 
            this.tsQTypes.Image = ((System.Drawing.Image)(resources.GetObject("tsQTypes.Image")));
            this.tsQTypes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsQTypes.Name = "tsQTypes";
            this.tsQTypes.Size = new System.Drawing.Size(32, 22);
            this.tsQTypes.ToolTipText = "Select Question type.";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsMarkQ
            // 
            this.tsMarkQ.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsMarkQ.Image = ((System.Drawing.Image)(resources.GetObject("tsMarkQ.Image")));
            this.tsMarkQ.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsMarkQ.Name = "tsMarkQ";
            this.tsMarkQ.Size = new System.Drawing.Size(23, 22);
            this.tsMarkQ.Text = "Mark As Question slide";
            this.tsMarkQ.ToolTipText = "Mark as question slide.";
            this.tsMarkQ.Click += new System.EventHandler(this.tsMarkQ_Click);
            // 
            // tsUnmarkQ
            // 
            this.tsUnmarkQ.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsUnmarkQ.Image = ((System.Drawing.Image)(resources.GetObject("tsUnmarkQ.Image")));
            this.tsUnmarkQ.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsUnmarkQ.Name = "tsUnmarkQ";
            this.tsUnmarkQ.Size = new System.Drawing.Size(23, 22);
            this.tsUnmarkQ.Text = "Unmark Question slide";
            this.tsUnmarkQ.ToolTipText = "Unmark question slide.";
            this.tsUnmarkQ.Click += new System.EventHandler(this.tsUnmarkQ_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsSetAnswer
            // 
            this.tsSetAnswer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsSetAnswer.Image = ((System.Drawing.Image)(resources.GetObject("tsSetAnswer.Image")));
            this.tsSetAnswer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSetAnswer.Name = "tsSetAnswer";
            this.tsSetAnswer.Size = new System.Drawing.Size(23, 22);
            this.tsSetAnswer.Text = "Set As Answer";
            this.tsSetAnswer.ToolTipText = "Mark as answer.";
            this.tsSetAnswer.Visible = false;
            this.tsSetAnswer.Click += new System.EventHandler(this.tsSetAnswer_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator2.Visible = false;
            // 
            // tsAddTemplate
            // 
            this.tsAddTemplate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAddTemplate.Image = ((System.Drawing.Image)(resources.GetObject("tsAddTemplate.Image")));
            this.tsAddTemplate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAddTemplate.Name = "tsAddTemplate";
            this.tsAddTemplate.Size = new System.Drawing.Size(23, 22);
            this.tsAddTemplate.Text = "Add Template";
            this.tsAddTemplate.ToolTipText = "Add new PowerPoint slide from template.";
            this.tsAddTemplate.Click += new System.EventHandler(this.tsAddTemplate_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsShowHideGraph
            // 
            this.tsShowHideGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsShowHideGraph.Image = ((System.Drawing.Image)(resources.GetObject("tsShowHideGraph.Image")));
            this.tsShowHideGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsShowHideGraph.Name = "tsShowHideGraph";
            this.tsShowHideGraph.Size = new System.Drawing.Size(23, 22);
            this.tsShowHideGraph.Text = "Graph";
            this.tsShowHideGraph.ToolTipText = "Show graph window.";
            this.tsShowHideGraph.Click += new System.EventHandler(this.tsShowHideGraph_Click);
            // 
            // tsShowHideReport
            // 
            this.tsShowHideReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsShowHideReport.Image = ((System.Drawing.Image)(resources.GetObject("tsShowHideReport.Image")));
            this.tsShowHideReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsShowHideReport.Name = "tsShowHideReport";
            this.tsShowHideReport.Size = new System.Drawing.Size(23, 22);
            this.tsShowHideReport.Text = "Show/Hide Report window";
            this.tsShowHideReport.Visible = false;
            this.tsShowHideReport.Click += new System.EventHandler(this.tsShowHideReport_Click);
            // 
            // tsShowHideContest
            // 
            this.tsShowHideContest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsShowHideContest.Image = ((System.Drawing.Image)(resources.GetObject("tsShowHideContest.Image")));
            this.tsShowHideContest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsShowHideContest.Name = "tsShowHideContest";
            this.tsShowHideContest.Size = new System.Drawing.Size(23, 22);
            this.tsShowHideContest.Text = "Show/Hide Contest window";
            this.tsShowHideContest.Visible = false;
            // 
            // tsHelp
            // 
            this.tsHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsHelp.Image")));
            this.tsHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsHelp.Name = "tsHelp";
            this.tsHelp.Size = new System.Drawing.Size(23, 22);
            this.tsHelp.Text = "Help";
            this.tsHelp.ToolTipText = "Show Help ducument";
            this.tsHelp.Visible = false;
            this.tsHelp.Click += new System.EventHandler(this.tsHelp_Click);
            // 
            // pa1
            // 
            this.pa1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pa1.Location = new System.Drawing.Point(0, 25);
            this.pa1.Margin = new System.Windows.Forms.Padding(4);
            this.pa1.Name = "pa1";
            this.pa1.Size = new System.Drawing.Size(487, 241);
            this.pa1.TabIndex = 16;
            // 
            // pa2
            // 
            this.pa2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pa2.Location = new System.Drawing.Point(0, 270);
            this.pa2.Margin = new System.Windows.Forms.Padding(5);
            this.pa2.Name = "pa2";
            this.pa2.Size = new System.Drawing.Size(487, 199);
            this.pa2.TabIndex = 0;
            this.pa2.RequiredFocus += new System.EventHandler(this.pa2_RequiredFocus);
            // 
            // QADesignView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pa1);
            this.Controls.Add(this.treeTool);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pa2);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "QADesignView";
            this.Size = new System.Drawing.Size(487, 469);
            this.Load += new System.EventHandler(this.QADesignView_Load);
            this.treeTool.ResumeLayout(false);
            this.treeTool.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
