/*
 * A user control that hosts a design panel and a review panel under a toolbar, with a top bar for
 * the database and presentation files and a bottom bar for status text and a clock. Once Init has
 * run, a shared timer tick drives it: each tick syncs the designer menu check state, recomputes
 * which buttons and labels are enabled or visible from the project services, and updates the
 * clock. Switching views goes through ProjectFunctions. Selecting a tab asks it to change mode,
 * and its ViewChanged event decides which panel is visible. Init must run before use and Release
 * undoes it. Mouse-enter handlers write hints to the info bar and ask the host form for focus.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace TelreTor.Controls
{
    public partial class ProjectView : UserControl
    {
        /// <summary>
        /// Only builds the designer controls; styling, the extender and service subscriptions wait
        /// until Init is called.
        /// </summary>
        public ProjectView()
        {
            InitializeComponent();
        }

        #region Private Fields

        /// <summary>
        /// Becomes true once the designer menu check state has been seen to match this control's
        /// Visible value. While it is true, CheckContextMenu stops writing to the menu. It is
        /// recomputed at most about once a second.
        /// </summary>
        bool _inContextMenuSync = false;

		#endregion

		#region Component	
        /// <summary>
        /// Created in InitializeExtender and null before then, so the tooltip and theme methods and
        /// Release all depend on Init having run first.
        /// </summary>
        SysLib.Controls.vtExtender _vtExtender;

        #endregion

        #region Private Property
        /// <summary>
        /// Read fresh on every access. While it is true, UpdateUI disables the bars and the two
        /// file-label click handlers return at once.
        /// </summary>
        bool _lockUpdate => Services.ProjectFunctions.Instance.IsLock;

        #endregion

        #region Private Method

        /// <summary>
        /// Registers all three strips for custom painting. Only mainBar gets the extender's custom
        /// tooltips, so the titles set in InitializeToolTips apply to its buttons.
        /// </summary>
        void InitializeExtender()
        {
            _vtExtender = new SysLib.Controls.vtExtender();
            _vtExtender.Add(mainBar);
            _vtExtender.Add(statusBar);
            _vtExtender.Add(infoBar);
            _vtExtender.UseCustomToolTips(mainBar);

            _vtExtender.ToolTipDelayTime = 500;
            _vtExtender.ToolTipVisibleTime = 10000;

        }
        /// <summary>
        /// Gives each mainBar button a tooltip title matching the Text that the designer file sets
        /// on it; it must run after InitializeExtender.
        /// </summary>
        void InitializeToolTips()
        {
            string caption = string.Empty;
            string content = string.Empty;

            caption = "Create";
            _vtExtender.ToolTipTitle(this.cmdNew, caption);

            caption = "Open";
            _vtExtender.ToolTipTitle(this.tsOpen, caption);

            caption = "Save As";
            _vtExtender.ToolTipTitle(this.tsSaveAs, caption);

            _vtExtender.ToolTipTitle(this.tsAddPPT, "Match PowerPoint file");
            _vtExtender.ToolTipTitle(this.tsRemovePPT, "Remove PowerPoint file");

            _vtExtender.ToolTipTitle(this.tsExportExcel, "Export to Excel");

            _vtExtender.ToolTipTitle(this.tsProperties, "Settings");

            _vtExtender.ToolTipTitle(this.tsReceiver, "Receiver");

            _vtExtender.ToolTipTitle(this.tsHelp, "Help");
        }
        /// <summary>
        /// A single five-point blend is shared by the tool, status and menu strip gradients.
        /// Positions and Factors must have the same length, with positions running from 0 to 1, as
        /// System.Drawing's Blend requires.
        /// </summary>
        void resetStrip()
        {
            System.Drawing.Drawing2D.Blend stripblend = new System.Drawing.Drawing2D.Blend();
            stripblend.Positions = new float[] { 0.0f, 0.4f, 0.5f, 0.8f, 1.0f };
            stripblend.Factors = new float[] { 0.0f, 0.2f, 0.5f, 1.0f, 0.6f };

            _vtExtender.ToolStripGradientBlend = stripblend;
            _vtExtender.StatusStripGradientBlend = stripblend;
            _vtExtender.MenuStripGradientBlend = stripblend;

            _vtExtender.MenuBackGroundColor = Color.FromArgb(255, 245, 245, 245);
            _vtExtender.MenuForeColor = System.Drawing.Color.DarkGray;
            _vtExtender.MenuFocusedForeColor = System.Drawing.Color.Black;

            _vtExtender.MenuImageMarginGradientBegin = Color.FromArgb(255, 245, 245, 245);
            _vtExtender.MenuImageMarginGradientEnd = Color.FromArgb(255, 245, 245, 245);
            _vtExtender.MenuItemForeColor = System.Drawing.Color.DarkGray;
            _vtExtender.MenuItemFocusedForeColor = System.Drawing.Color.Black;
            _vtExtender.MenuStyle = SysLib.Controls.MenuType.Default;

            _vtExtender.ButtonBorderColor = System.Drawing.Color.DarkGray;
            _vtExtender.ButtonGradientBegin = System.Drawing.Color.Silver;
            _vtExtender.ButtonGradientEnd = System.Drawing.Color.Black;
            _vtExtender.ButtonForeColor = System.Drawing.Color.Black;
            _vtExtender.ButtonFocusedForeColor = System.Drawing.Color.CornflowerBlue;
        }
        /// <summary>
        /// Applies a dark theme: a background image on the three bars, black-to-grey button
        /// gradients, a Visual Studio menu style with white text and white-on-black tooltips. It
        /// then repaints so the new settings show at once.
        /// </summary>
        void Carbon()
        {
            mainBar.BackgroundImage = SysLib.Controls.vtImages.SystemBlue2;
            statusBar.BackgroundImage = SysLib.Controls.vtImages.SystemBlue2;
            infoBar.BackgroundImage = SysLib.Controls.vtImages.SystemBlue2;

            _vtExtender.ButtonGradientBegin = System.Drawing.Color.Black;
            _vtExtender.ButtonGradientEnd = Color.FromArgb(255, 111, 111, 111);
            _vtExtender.DropArrowColor = Color.White;
            _vtExtender.SeperatorInnerColor = Color.FromArgb(255, System.Drawing.Color.Silver);
            _vtExtender.SeperatorOuterColor = Color.FromArgb(255, System.Drawing.Color.Silver);
            _vtExtender.MenuStripBorderColor = Color.Silver;
            _vtExtender.ToolStripBorderColor = Color.Silver;
            _vtExtender.StatusStripBorderColor = Color.Silver;

            _vtExtender.MenuStyle = SysLib.Controls.MenuType.VisualStudio;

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
        /// <summary>
        /// Forces an immediate repaint of all three bars after the extender's colours change.
        /// </summary>
        void refreshStrip()
        {
            mainBar.Refresh();
            statusBar.Refresh();
            infoBar.Refresh();
        }
        /// <summary>
        /// The tab images are taken by index, so the add order matters: Design must be added first
        /// (index 0), then Review (index 1).
        /// </summary>
        void InitTabImages()
        {
            this.imageList1.Images.Add(TelreTor.Resources.DesignTimes.Tabs.Design);
            this.imageList1.Images.Add(TelreTor.Resources.DesignTimes.Tabs.Review);

            this.tabStripButton1.Image = this.imageList1.Images[0];
            this.tabStripButton2.Image = this.imageList1.Images[1];
        }

        /// <summary>
        /// Keeps the designer menu check mark in step with this control's visibility. Example:
        /// Visible is true and the menu is unchecked. On the first tick the check is set to true
        /// and the flag stays false. On the next tick they match, so the flag becomes true and
        /// later ticks skip the read.
        /// </summary>
        void CheckContextMenu()
        {
            if (!_inContextMenuSync)
            {
                bool capt = Services.SystemMenuService.Instance.GetChecked(WindowType.Designer);
                if (capt != this.Visible)
                    Services.SystemMenuService.Instance.SetChecked(WindowType.Designer, this.Visible);
                else
                    _inContextMenuSync = true;
            }


            // Once more than 1000 ms have passed since the last check, the flag is recomputed by
            // comparing the menu state with Visible. If the menu changed elsewhere, the flag drops
            // to false and the next tick pushes Visible again.
            TimeSpan delaytime = DateTime.Now - _lastSyncTime;
            if (delaytime.TotalMilliseconds > 1000)
            {
                _inContextMenuSync = (Services.SystemMenuService.Instance.GetChecked(WindowType.Designer) == this.Visible);
                _lastSyncTime = DateTime.Now;
            }
        }
        
        /// <summary>
        /// Starts at construction time, so the first periodic recheck happens on the first tick
        /// that comes more than a second later.
        /// </summary>
        DateTime _lastSyncTime = System.DateTime.Now;
        /// <summary>
        /// Runs on every timer tick. Each property is written only when its value differs, so a
        /// tick with no change writes nothing to the controls.
        /// </summary>
        void UpdateUI()
        {
            // When the project is locked, only mainBar and statusBar are disabled and the method
            // returns before any label changes. infoBar stays enabled.
            if(_lockUpdate)
            {
                if (mainBar.Enabled)
                    mainBar.Enabled = false;
                if (statusBar.Enabled)
                    statusBar.Enabled = false;

                return;

            }

            if (!mainBar.Enabled)
                mainBar.Enabled = true;
            if (!statusBar.Enabled)
                statusBar.Enabled = true;

            // An empty DatabaseFileName means no database is open. The label then shows "-" rather
            // than a file name.
            string dbFile = System.IO.Path.GetFileName(Services.ProjectService.Instance.DatabaseFileName);
            string pptFile = (Services.ProjectService.Instance.CurrentPresentation != null) ? Services.ProjectService.Instance.CurrentPresentation.PPTFullFileName : string.Empty;
            bool hasDB = Services.ProjectService.Instance.DatabaseFileName != string.Empty;
            bool hasPPT = pptFile != string.Empty;
            // File.Exists returns false for an empty path, so hasFile true also means hasPPT is
            // true.
            bool hasFile = System.IO.File.Exists(pptFile);
            string fileName = (hasPPT) ? Path.GetFileName(pptFile) : "-";
            
            tsDatabaseFile.Text = (hasDB) ? dbFile : "-";
            tsPPTFile.Text = fileName;

            // Three cases for the link icons. If the presentation file exists, the label has no
            // image and the active icon shows. If a path is set but the file is missing, the label
            // gets the Delete image and the broken icon shows. If no presentation is set, the
            // label has no image and the broken icon shows. tsLinkActive always ends up as the
            // opposite of tsLinkBroken.
            if(hasFile)
            {
                if (this.tsPPTFile.Image != null)
                    this.tsPPTFile.Image = null;
                if (tsLinkBroken.Visible)
                    tsLinkBroken.Visible = false;
                if (tsLinkActive.Visible != !tsLinkBroken.Visible)
                    tsLinkActive.Visible = !tsLinkBroken.Visible; 
            }
            else if(hasPPT)
            {
                // This block runs only while the label has no image. After the Delete image is
                // set, later ticks in this branch leave the icons as they are until another branch
                // clears the image.
                if (this.tsPPTFile.Image == null)
                {
                    if (this.tsPPTFile.Image != TelreTor.Resources.DesignTimes.MainBars.Delete)
                        tsPPTFile.Image = TelreTor.Resources.DesignTimes.MainBars.Delete;

                    if (!tsLinkBroken.Visible)
                        tsLinkBroken.Visible = true;
                    if (tsLinkActive.Visible != !tsLinkBroken.Visible)
                        tsLinkActive.Visible = !tsLinkBroken.Visible;
                }
            }
            else
            {
                if (this.tsPPTFile.Image != null)
                    this.tsPPTFile.Image = null;
                if (!tsLinkBroken.Visible)
                    tsLinkBroken.Visible = true;   
                if (tsLinkActive.Visible != !tsLinkBroken.Visible)
                    tsLinkActive.Visible = !tsLinkBroken.Visible;
            }

            bool hasSlide = Services.TelreTorDatabase.Instance.HasQuestions();
            if (!this.cmdNew.Enabled)
                this.cmdNew.Enabled = true;
            if (!this.tsOpen.Enabled)
                this.tsOpen.Enabled = true;
            if (this.tsSaveAs.Enabled != hasDB)
                this.tsSaveAs.Enabled = hasDB;
            if (this.tsExportExcel.Enabled != hasDB)
                this.tsExportExcel.Enabled = hasDB;
            
            // Example: a database is open, the presentation file exists and questions are present.
            // Then addppt is false because a valid file is already matched, and removeppt is false
            // because questions exist.
            bool addppt = hasDB && (!hasPPT || !hasFile);
            bool removeppt = (hasDB & hasPPT & hasFile & !hasSlide);
            if (this.tsAddPPT.Enabled != addppt)
                this.tsAddPPT.Enabled = addppt;
            if (this.tsRemovePPT.Enabled != removeppt)
                this.tsRemovePPT.Enabled = removeppt;

            // The Receiver button is enabled only while the Receiver window is not visible.
            bool reicver = !Services.WindowService.Instance.IsVisible(WindowType.Receiver);
            if (this.tsReceiver.Enabled != reicver)
                this.tsReceiver.Enabled = reicver;
        }

        /// <summary>
        /// The tooltip is set to the same text so the whole message can still be read on hover when
        /// the label cuts it off.
        /// </summary>
        void UpdateInfo(string message)
        {
            this.tsInfo.Text = message;
            this.tsInfo.ToolTipText = message;
        }


        /// <summary>
        /// InvariantInfo keeps the 24-hour HH:mm:ss format the same whatever the user's culture.
        /// </summary>
        void UpdateDT()
        {
            tsDT.Text = DateTime.Now.ToString("HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Returns at once once the application is exiting, so no control is touched during
        /// shutdown. The clock updates last.
        /// </summary>
        private void Instance_Tick(object sender, EventArgs e)
        {
            if (SysLib.ApplicationManager.Instance.IsExit) return;
            CheckContextMenu();
            UpdateUI();
            UpdateDT();
        }
        /// <summary>
        /// Only DesignerView.Design shows the designer panel; any other view value shows the review
        /// panel.
        /// </summary>
        private void Instance_ViewChanged(object sender, EventArgs e)
        {
            switch (Services.ProjectFunctions.Instance.View)
            {
                case DesignerView.Design:
                    {
                        if (!paDesigner.Visible)
                            paDesigner.Visible = true;
                        if (paReview.Visible)
                            paReview.Visible = false;
                    }
                    break;
                default:
                    {
                        if (paDesigner.Visible)
                            paDesigner.Visible = false;
                        if (!paReview.Visible)
                            paReview.Visible = true;
                    }
                    break;
            }
            
        }

        /// <summary>
        /// This only asks ProjectFunctions to change mode; the panels are shown or hidden later, in
        /// Instance_ViewChanged. Choosing Review also starts a model sync unless the review panel
        /// reports one already running.
        /// </summary>
        private void tabViews_SelectedTabChanged(object sender, SysLib.Controls.Tabs.SelectedTabChangedEventArgs e)
        {
            if (e.SelectedTab == null) return;
            if(e.SelectedTab== this.tabStripButton1)
            {
                Services.ProjectFunctions.Instance.SwitchToDesignMode();
            }
            else if(e.SelectedTab==this.tabStripButton2)
            {
                Services.ProjectFunctions.Instance.SwitchToReviewMode();

                if (!paReview.OnSync) paReview.SyncModels();
            }
        }

        /// <summary>
        /// The handler is also wired to mainBar itself, which is not a ToolStripButton, so moving
        /// over the bar clears the info text. For a button its ToolTipText is shown with line
        /// breaks turned into spaces so it fits the one-line label. If the tooltip is empty, the
        /// button Text is shown instead.
        /// </summary>
        private void ToolButtonMouseEnter(object sender, EventArgs e)
        {
            if (!(sender is ToolStripButton))
            {
                UpdateInfo(string.Empty);
                return;
            }
            ToolStripButton item = sender as ToolStripButton;
            if(item!=null)
            {
                if(item.ToolTipText==string.Empty)
                {
                    UpdateInfo(item.Text);
                }
                else
                {
                    string info = item.ToolTipText;
                    UpdateInfo(info.Replace(Environment.NewLine, " "));
                }
            }
            else
                UpdateInfo(string.Empty);
        }
        #endregion

        #region Toolbar Button Event Handler
        /// <summary>
        /// Each toolbar command hands off to ProjectFunctions, passing this control as the owner of
        /// any dialogs.
        /// </summary>
        private void cmdNew_Click(object sender, EventArgs e)
        {
            TelreTor.Services.ProjectFunctions.Instance.CreateDatabase(this);
        }

        private void tsOpen_Click(object sender, EventArgs e)
        {
            TelreTor.Services.ProjectFunctions.Instance.OpenDatabase(this);
        }

        private void tsSaveAs_Click(object sender, EventArgs e)
        {
            TelreTor.Services.ProjectFunctions.Instance.SaveDatabaseAs(this);
        }

        /// <summary>
        /// With no presentation or an empty path, a file is added directly. Otherwise the user must
        /// confirm a change, with No as the default. The view then switches to design before the
        /// file is changed.
        /// </summary>
        private void tsAddPPT_Click(object sender, EventArgs e)
        {
            if (Services.ProjectService.Instance.CurrentPresentation == null || string.Empty == Services.ProjectService.Instance.CurrentPresentation.PPTFullFileName)
            {
                TelreTor.Services.ProjectFunctions.Instance.AddPPT(this);
            }
            else
            {
                if (System.Windows.Forms.MessageBox.Show(this, "Do you want to change match power point file?.", "TelreTor Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                {
                    Services.ProjectFunctions.Instance.SwitchToDesignMode();
                    TelreTor.Services.ProjectFunctions.Instance.ChangePPT(this);
                }
            }
        }

        private void tsRemovePPT_Click(object sender, EventArgs e)
        {
            TelreTor.Services.ProjectFunctions.Instance.RemovePPT(this);
        }

        /// <summary>
        /// Reads the slide names from PowerPoint while its events are locked and reorders the
        /// questions to match, then exports. Null items and slides with empty names are skipped. If
        /// GetSlides returns null without reporting busy, the reorder still runs with an empty
        /// list. When PowerPoint is busy, a warning is shown and there is neither a reorder nor an
        /// export. Events are unlocked before the export in both cases.
        /// </summary>
        private void tsExportExcel_Click(object sender, EventArgs e)
        {
            if (Services.ProjectService.Instance.CurrentPresentation == null) return;

            SysLib.Office.PowerPoint.PPTApplication.Instance.LockEvents();

            bool pptBusy = true;
            List<string> slidenames = new List<string>();
            var collections=SysLib.Office.PowerPoint.PPTApplication.Instance.GetSlides(Services.ProjectService.Instance.CurrentPresentation.PPTFullFileName, out pptBusy);
            if (collections != null && !pptBusy)
            {
                foreach(var item in collections)
                {
                    if (item == null) continue;
                    if (item.SlideName == string.Empty) continue;
                    slidenames.Add(item.SlideName);
                }
            }
            if(!pptBusy)
                Services.TelreTorDatabase.Instance.ReorderQuestions(Services.ProjectService.Instance.CurrentPresentation, slidenames.ToArray());
            else
            {
                System.Windows.Forms.MessageBox.Show("Detected Power Point is busy during export process.", "TelreTor Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            SysLib.Office.PowerPoint.PPTApplication.Instance.UnlockEvents();

            if (!pptBusy)
            {
                TelreTor.Services.ProjectFunctions.Instance.Export(this);
            }

        }

        /// <summary>
        /// Settings is opened by running the "Properties" command of the system menu service rather
        /// than opening a window here.
        /// </summary>
        private void tsProperties_Click(object sender, EventArgs e)
        {
            Services.SystemMenuService.Instance.Execute("Properties");
        }

        private void tsReceiver_Click(object sender, EventArgs e)
        {
            TelreTor.Services.WindowService.Instance.ShowWindow(WindowType.Receiver);
        }

        /// <summary>
        /// The manual is looked up next to the executable; if the file is missing, the click does
        /// nothing.
        /// </summary>
        private void tsHelp_Click(object sender, EventArgs e)
        {
            string manualFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "TelreTor.Manager.v2.chm");
            if (System.IO.File.Exists(manualFile))
                Help.ShowHelp(null, manualFile);
        }

        #endregion

        #region StatusStrip Event Handler
        /// <summary>
        /// Both branches switch to design mode first. With no database open the click opens one;
        /// otherwise it shows the database properties.
        /// </summary>
        private void tsDatabaseFile_Click(object sender, EventArgs e)
        {
            if (_lockUpdate) return;

            if (Services.ProjectService.Instance.DatabaseFileName == string.Empty)
            {
                Services.ProjectFunctions.Instance.SwitchToDesignMode();
                Services.ProjectFunctions.Instance.OpenDatabase(this);
                return;
            }

            Services.ProjectFunctions.Instance.SwitchToDesignMode();
            Services.ProjectFunctions.Instance.ShowDatbaseProperties();
        }

        /// <summary>
        /// Shows the full database path, while the status bar label shows only the file name.
        /// </summary>
        private void tsDatabaseFile_MouseEnter(object sender, EventArgs e)
        {
            if(Services.ProjectService.Instance.DatabaseFileName==string.Empty)
                UpdateInfo("No database file specificed. Click to choose database file.");
            else
                UpdateInfo("Database file Name : " + Services.ProjectService.Instance.DatabaseFileName);
        }

     

        /// <summary>
        /// With no presentation, one is added. If the matched file is missing, it is changed. If
        /// the file exists and PowerPoint has an active presentation with a different FileName (an
        /// exact string compare), PowerPoint is run. If it is the same presentation, its properties
        /// are shown. With no active presentation, PowerPoint is run without switching mode.
        /// </summary>
        private void tsPPTFile_Click(object sender, EventArgs e)
        {
            if (_lockUpdate) return;
            if (Services.ProjectService.Instance.CurrentPresentation != null)
            {
                string fileName=Services.ProjectService.Instance.CurrentPresentation.PPTFullFileName;
                if (File.Exists(fileName))
                {
                    if (SysLib.Office.PowerPoint.PPTApplication.Instance.ActiveObjects != null && SysLib.Office.PowerPoint.PPTApplication.Instance.ActiveObjects.Presentation != null)
                    {
                        if (SysLib.Office.PowerPoint.PPTApplication.Instance.ActiveObjects.Presentation.FileName != fileName)
                        {
                                Services.ProjectFunctions.Instance.SwitchToDesignMode();
                                TelreTor.Services.ProjectFunctions.Instance.RunPPT();
                        }
                        else
                        {

                            Services.ProjectFunctions.Instance.SwitchToDesignMode();
                            TelreTor.Services.ProjectFunctions.Instance.ShowPPTProperties();
                        }
                    }
                    else
                    {
                        TelreTor.Services.ProjectFunctions.Instance.RunPPT();
                    }
                }
                else
                {
                    Services.ProjectFunctions.Instance.SwitchToDesignMode();
                    TelreTor.Services.ProjectFunctions.Instance.ChangePPT(this);
                }
            }
            else
            {
                Services.ProjectFunctions.Instance.SwitchToDesignMode();
                TelreTor.Services.ProjectFunctions.Instance.AddPPT(this);
            }
        }

        /// <summary>
        /// The hints are checked in order: a missing database comes first, then a missing
        /// presentation, then the full presentation path.
        /// </summary>
        private void tsPPTFile_MouseEnter(object sender, EventArgs e)
        {
            if(Services.ProjectService.Instance.DatabaseFileName==string.Empty)
                UpdateInfo("No database file specificed. Please choose database file first.");
            else if (Services.ProjectService.Instance.CurrentPresentation == null)
                UpdateInfo("No PowerPoint file specificed. Click to choose PowerPoint file.");
            else
                UpdateInfo("PowerPoint file Name : " + Services.ProjectService.Instance.CurrentPresentation.PPTFullFileName);
        }
        #endregion

        /// <summary>
        /// Fires RequiredFocus only when the host form is not focused and someone has subscribed.
        /// FindForm's result is used without a null check, so the control is expected to sit on a
        /// form.
        /// </summary>
        void RaiseRequiredFocusEvent()
        {
            Form parentForm = FindForm();
            if (parentForm.Focused == false && RequiredFocus != null)
                SysLib.Reflection.DelegateInvoker.Invoke(RequiredFocus, this, EventArgs.Empty);
        }

        private void tabViews_MouseEnter(object sender, EventArgs e)
        {
            RaiseRequiredFocusEvent();
        }
        private void ToolBarStatusBarMouseEnter(object sender, EventArgs e)
        {
            RaiseRequiredFocusEvent();
        }

        /// <summary>
        /// Focus requests from both child panels bubble up through the same check, so the host sees
        /// a single RequiredFocus event.
        /// </summary>
        private void paDesigner_RequiredFocus(object sender, EventArgs e)
        {
            RaiseRequiredFocusEvent();
        }
        private void paReview_RequiredFocus(object sender, EventArgs e)
        {
            RaiseRequiredFocusEvent();
        }

        private void paReview_SyncBegin(object sender, EventArgs e)
        {
        }

        private void paReview_SyncFinished(object sender, EventArgs e)
        {
        }

        private void paDesigner_Load(object sender, EventArgs e)
        {

        }

        #region Public Methods

        /// <summary>
        /// The order matters. InitializeExtender must come before InitializeToolTips and Carbon,
        /// which use _vtExtender. The timer and ViewChanged subscriptions come last, so no tick
        /// reaches UpdateUI before setup is done.
        /// </summary>
        public void Init()
        {
            InitTabImages();
            InitializeExtender();
            InitializeToolTips();
            Carbon();
            paDesigner.Init();
            Services.TimerService.Instance.Tick += new EventHandler(Instance_Tick);
            Services.ProjectFunctions.Instance.ViewChanged += new EventHandler(Instance_ViewChanged);
        }

        /// <summary>
        /// Removing with new delegate instances works because delegates compare equal by target and
        /// method. The extender is disposed last, after the tick subscription that could use it is
        /// gone.
        /// </summary>
        public void Release()
        {
            Services.ProjectFunctions.Instance.ViewChanged -= new EventHandler(Instance_ViewChanged);
            Services.TimerService.Instance.Tick -= new EventHandler(Instance_Tick);
            paDesigner.Release();
            _vtExtender.Dispose();

            
        }

        #endregion

        #region Public Event

        /// <summary>
        /// Raised through DelegateInvoker when this control or a child panel wants the host form to
        /// take focus.
        /// </summary>
        public event EventHandler RequiredFocus;

        #endregion
    }
}
