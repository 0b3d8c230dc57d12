namespace TelreTor.Controls
{
    partial class ProjectView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TelreTor.Controls.ProjectView));
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsDatabaseFile = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsLinkActive = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsLinkBroken = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsPPTFile = new System.Windows.Forms.ToolStripStatusLabel();
            this.mainBar = new System.Windows.Forms.ToolStrip();
            this.cmdNew = new System.Windows.Forms.ToolStripButton();
            this.tsOpen = new System.Windows.Forms.ToolStripButton();
            this.tsSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAddPPT = new System.Windows.Forms.ToolStripButton();
            this.tsRemovePPT = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsExportExcel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsProperties = new System.Windows.Forms.ToolStripButton();
            this.tsReceiver = new System.Windows.Forms.ToolStripButton();
            this.tsHelp = new System.Windows.Forms.ToolStripButton();
            this.infoBar = new System.Windows.Forms.StatusStrip();
            this.tsInfoCaption = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsDT = new System.Windows.Forms.ToolStripStatusLabel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabViews = new SysLib.Controls.Tabs.TabStrip();
            this.tabStripButton1 = new SysLib.Controls.Tabs.TabStripButton();
            this.tabStripButton2 = new SysLib.Controls.Tabs.TabStripButton();
            this.paDesigner = new TelreTor.Controls.QADesignView();
            this.paReview = new TelreTor.Controls.QASummaryView();
            this.statusBar.SuspendLayout();
            this.mainBar.SuspendLayout();
            this.infoBar.SuspendLayout();
            this.tabViews.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBar
            // 
            this.statusBar.AllowMerge = false;
            this.statusBar.BackColor = System.Drawing.SystemColors.Control;
            this.statusBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.tsDatabaseFile,
            this.tsLinkActive,
            this.tsLinkBroken,
            this.toolStripStatusLabel3,
            this.tsPPTFile});
            this.statusBar.Location = new System.Drawing.Point(0, 0);
            this.statusBar.Name = "statusBar";
            this.statusBar.Padding = new System.Windows.Forms.Padding(1, 0, 21, 0);
            this.statusBar.Size = new System.Drawing.Size(624, 34);
            this.statusBar.SizingGrip = false;
            this.statusBar.TabIndex = 7;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(99, 29);
            this.toolStripStatusLabel1.Text = "Database :";
            this.toolStripStatusLabel1.MouseEnter += new System.EventHandler(this.ToolBarStatusBarMouseEnter);
            // 
            // tsDatabaseFile
            // 
            this.tsDatabaseFile.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsDatabaseFile.IsLink = true;
            this.tsDatabaseFile.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.tsDatabaseFile.Name = "tsDatabaseFile";
            this.tsDatabaseFile.Size = new System.Drawing.Size(152, 29);
            this.tsDatabaseFile.Spring = true;
            this.tsDatabaseFile.Text = "-";
            this.tsDatabaseFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsDatabaseFile.Click += new System.EventHandler(this.tsDatabaseFile_Click);
            this.tsDatabaseFile.MouseEnter += new System.EventHandler(this.tsDatabaseFile_MouseEnter);
            // 
            // tsLinkActive
            // 
            this.tsLinkActive.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.tsLinkActive.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.tsLinkActive.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsLinkActive.Image = ((System.Drawing.Image)(resources.GetObject("tsLinkActive.Image")));
            this.tsLinkActive.Name = "tsLinkActive";
            this.tsLinkActive.Size = new System.Drawing.Size(20, 29);
            this.tsLinkActive.Text = "-";
            this.tsLinkActive.Visible = false;
            // 
            // tsLinkBroken
            // 
            this.tsLinkBroken.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.tsLinkBroken.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.tsLinkBroken.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsLinkBroken.Image = ((System.Drawing.Image)(resources.GetObject("tsLinkBroken.Image")));
            this.tsLinkBroken.Name = "tsLinkBroken";
            this.tsLinkBroken.Size = new System.Drawing.Size(20, 29);
            this.tsLinkBroken.Text = "-";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(128, 29);
            this.toolStripStatusLabel3.Text = "Presentation : ";
            this.toolStripStatusLabel3.MouseEnter += new System.EventHandler(this.ToolBarStatusBarMouseEnter);
            // 
            // tsPPTFile
            // 
            this.tsPPTFile.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsPPTFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsPPTFile.IsLink = true;
            this.tsPPTFile.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.tsPPTFile.Name = "tsPPTFile";
            this.tsPPTFile.Size = new System.Drawing.Size(152, 29);
            this.tsPPTFile.Spring = true;
            this.tsPPTFile.Text = "-";
            this.tsPPTFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsPPTFile.Click += new System.EventHandler(this.tsPPTFile_Click);
            this.tsPPTFile.MouseEnter += new System.EventHandler(this.tsPPTFile_MouseEnter);
            // 
            // mainBar
            // 
            this.mainBar.AllowMerge = false;
            this.mainBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.mainBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainBar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.mainBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdNew,
            this.tsOpen,
            this.tsSaveAs,
            this.toolStripSeparator1,
            this.tsAddPPT,
            this.tsRemovePPT,
            this.toolStripSeparator2,
            this.tsExportExcel,
            this.toolStripSeparator3,
            this.tsProperties,
            this.tsReceiver,
            this.tsHelp});
            this.mainBar.Location = new System.Drawing.Point(0, 34);
            this.mainBar.Name = "mainBar";
            this.mainBar.Size = new System.Drawing.Size(624, 31);
            this.mainBar.TabIndex = 8;
            this.mainBar.MouseEnter += new System.EventHandler(this.ToolButtonMouseEnter);
            // 
            // cmdNew
            // 
            this.cmdNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdNew.Image = ((System.Drawing.Image)(resources.GetObject("cmdNew.Image")));
            this.cmdNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Size = new System.Drawing.Size(28, 28);
            this.cmdNew.Text = "Create";
            this.cmdNew.ToolTipText = "Create TelreTor database.";
            this.cmdNew.Click += new System.EventHandler(this.cmdNew_Click);
            // 
            // tsOpen
            // 
            this.tsOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsOpen.Image = ((System.Drawing.Image)(resources.GetObject("tsOpen.Image")));
            this.tsOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsOpen.Name = "tsOpen";
            this.tsOpen.Size = new System.Drawing.Size(28, 28);
            this.tsOpen.Text = "Open";
            this.tsOpen.ToolTipText = "Open the existing TelreTor database.";
            this.tsOpen.Click += new System.EventHandler(this.tsOpen_Click);
            this.tsOpen.MouseEnter += new System.EventHandler(this.ToolButtonMouseEnter);
            // 
            // tsSaveAs
            // 
            this.tsSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("tsSaveAs.Image")));
            this.tsSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSaveAs.Name = "tsSaveAs";
            this.tsSaveAs.Size = new System.Drawing.Size(28, 28);
            this.tsSaveAs.Text = "Save As";
            this.tsSaveAs.ToolTipText = "Save the file as …";
            this.tsSaveAs.Click += new System.EventHandler(this.tsSaveAs_Click);
            this.tsSaveAs.MouseEnter += new System.EventHandler(this.ToolButtonMouseEnter);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // tsAddPPT
            // 
            this.tsAddPPT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAddPPT.Image = ((System.Drawing.Image)(resources.GetObject("tsAddPPT.Image")));
            this.tsAddPPT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAddPPT.Name = "tsAddPPT";
            this.tsAddPPT.Size = new System.Drawing.Size(28, 28);
            this.tsAddPPT.Text = "Match PowerPoint file";
            this.tsAddPPT.ToolTipText = "Match your PowerPoint file to the TelreTor database.";
            this.tsAddPPT.Click += new System.EventHandler(this.tsAddPPT_Click);
            this.tsAddPPT.MouseEnter += new System.EventHandler(this.ToolButtonMouseEnter);
            // 
            // tsRemovePPT
            // 
            this.tsRemovePPT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsRemovePPT.Image = ((System.Drawing.Image)(resources.GetObject("tsRemovePPT.Image")));
            this.tsRemovePPT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsRemovePPT.Name = "tsRemovePPT";
            this.tsRemovePPT.Size = new System.Drawing.Size(28, 28);
            this.tsRemovePPT.Text = "Remove PowerPoint file";
            this.tsRemovePPT.ToolTipText = "Remove your PowerPoint file ที่จับคู่อยู่กับ the TelreTor database.";
            this.tsRemovePPT.Click += new System.EventHandler(this.tsRemovePPT_Click);
            this.tsRemovePPT.MouseEnter += new System.EventHandler(this.ToolButtonMouseEnter);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 31);
            // 
            // tsExportExcel
            // 
            this.tsExportExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsExportExcel.Image = ((System.Drawing.Image)(resources.GetObject("tsExportExcel.Image")));
            this.tsExportExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsExportExcel.Name = "tsExportExcel";
            this.tsExportExcel.Size = new System.Drawing.Size(28, 28);
            this.tsExportExcel.Text = "Export to Excel";
            this.tsExportExcel.ToolTipText = "Export TelreTor database to Excel.";
            this.tsExportExcel.Click += new System.EventHandler(this.tsExportExcel_Click);
            this.tsExportExcel.MouseEnter += new System.EventHandler(this.ToolButtonMouseEnter);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 31);
            // 
            // tsProperties
            // 
            this.tsProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsProperties.Image = ((System.Drawing.Image)(resources.GetObject("tsProperties.Image")));
            this.tsProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsProperties.Name = "tsProperties";
            this.tsProperties.Size = new System.Drawing.Size(28, 28);
            this.tsProperties.Text = "Settings";
            this.tsProperties.ToolTipText = "Show settings window.";
            this.tsProperties.Click += new System.EventHandler(this.tsProperties_Click);
            this.tsProperties.MouseEnter += new System.EventHandler(this.ToolButtonMouseEnter);
            // 
            // tsReceiver
            // 
            this.tsReceiver.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsReceiver.Image = ((System.Drawing.Image)(resources.GetObject("tsReceiver.Image")));
            this.tsReceiver.ImageTransparentColor = System.Drawing.Color.White;
            this.tsReceiver.Name = "tsReceiver";
            this.tsReceiver.Size = new System.Drawing.Size(28, 28);
            this.tsReceiver.Text = "Receiver";
            this.tsReceiver.ToolTipText = "Show receiver window.";
            this.tsReceiver.Click += new System.EventHandler(this.tsReceiver_Click);
            this.tsReceiver.MouseEnter += new System.EventHandler(this.ToolButtonMouseEnter);
            // 
            // tsHelp
            // 
            this.tsHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsHelp.Image")));
            this.tsHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsHelp.Name = "tsHelp";
            this.tsHelp.Size = new System.Drawing.Size(28, 28);
            this.tsHelp.Text = "Help";
            this.tsHelp.ToolTipText = "Show user manual document";
            this.tsHelp.Click += new System.EventHandler(this.tsHelp_Click);
            // 
            // infoBar
            // 
            this.infoBar.AllowMerge = false;
            this.infoBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsInfoCaption,
            this.tsInfo,
            this.tsDT});
            this.infoBar.Location = new System.Drawing.Point(0, 648);
            this.infoBar.Name = "infoBar";
            this.infoBar.Padding = new System.Windows.Forms.Padding(1, 0, 21, 0);
            this.infoBar.ShowItemToolTips = true;
            this.infoBar.Size = new System.Drawing.Size(624, 34);
            this.infoBar.TabIndex = 9;
            // 
            // tsInfoCaption
            // 
            this.tsInfoCaption.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsInfoCaption.LinkColor = System.Drawing.Color.FromArgb(0, 0, 255);
            this.tsInfoCaption.Name = "tsInfoCaption";
            this.tsInfoCaption.Size = new System.Drawing.Size(73, 29);
            this.tsInfoCaption.Text = "Status :";
            this.tsInfoCaption.MouseEnter += new System.EventHandler(this.ToolBarStatusBarMouseEnter);
            // 
            // tsInfo
            // 
            this.tsInfo.AutoToolTip = true;
            this.tsInfo.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsInfo.LinkColor = System.Drawing.Color.FromArgb(0, 0, 255);
            this.tsInfo.Name = "tsInfo";
            this.tsInfo.Size = new System.Drawing.Size(459, 29);
            this.tsInfo.Spring = true;
            this.tsInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsInfo.MouseEnter += new System.EventHandler(this.ToolBarStatusBarMouseEnter);
            // 
            // tsDT
            // 
            this.tsDT.AutoSize = false;
            this.tsDT.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsDT.LinkColor = System.Drawing.Color.FromArgb(0, 0, 255);
            this.tsDT.Name = "tsDT";
            this.tsDT.Size = new System.Drawing.Size(70, 29);
            this.tsDT.Text = "HH:mm:ss";
            this.tsDT.MouseEnter += new System.EventHandler(this.ToolBarStatusBarMouseEnter);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(20, 20);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tabViews
            // 
            this.tabViews.BackColor = System.Drawing.SystemColors.Control;
            this.tabViews.FlipButtons = false;
            this.tabViews.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tabViews.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tabViews.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabStripButton1,
            this.tabStripButton2});
            this.tabViews.Location = new System.Drawing.Point(0, 65);
            this.tabViews.Name = "tabViews";
            this.tabViews.RenderStyle = System.Windows.Forms.ToolStripRenderMode.System;
            this.tabViews.SelectedTab = this.tabStripButton1;
            this.tabViews.Size = new System.Drawing.Size(624, 29);
            this.tabViews.TabIndex = 11;
            this.tabViews.UseVisualStyles = true;
            this.tabViews.SelectedTabChanged += new System.EventHandler<SysLib.Controls.Tabs.SelectedTabChangedEventArgs>(this.tabViews_SelectedTabChanged);
            this.tabViews.MouseEnter += new System.EventHandler(this.tabViews_MouseEnter);
            // 
            // tabStripButton1
            // 
            this.tabStripButton1.Checked = true;
            this.tabStripButton1.HotTextColor = System.Drawing.SystemColors.ControlText;
            this.tabStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("tabStripButton1.Image")));
            this.tabStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tabStripButton1.IsSelected = true;
            this.tabStripButton1.Margin = new System.Windows.Forms.Padding(0);
            this.tabStripButton1.Name = "tabStripButton1";
            this.tabStripButton1.Padding = new System.Windows.Forms.Padding(0);
            this.tabStripButton1.SelectedFont = new System.Drawing.Font("Segoe UI", 9F);
            this.tabStripButton1.SelectedTextColor = System.Drawing.SystemColors.ControlText;
            this.tabStripButton1.Size = new System.Drawing.Size(91, 29);
            this.tabStripButton1.Text = "Design";
            this.tabStripButton1.ToolTipText = "Switch to Designer screen";
            // 
            // tabStripButton2
            // 
            this.tabStripButton2.HotTextColor = System.Drawing.SystemColors.ControlText;
            this.tabStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("tabStripButton2.Image")));
            this.tabStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tabStripButton2.IsSelected = false;
            this.tabStripButton2.Margin = new System.Windows.Forms.Padding(0);
            this.tabStripButton2.Name = "tabStripButton2";
            this.tabStripButton2.Padding = new System.Windows.Forms.Padding(0);
            this.tabStripButton2.SelectedFont = new System.Drawing.Font("Segoe UI", 9F);
            this.tabStripButton2.SelectedTextColor = System.Drawing.SystemColors.ControlText;
            this.tabStripButton2.Size = new System.Drawing.Size(90, 29);
            this.tabStripButton2.Text = "Review";
            this.tabStripButton2.ToolTipText = "Switch to Question review screen";
            // 
            // paDesigner
            // 
            this.paDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.paDesigner.Location = new System.Drawing.Point(0, 94);
            this.paDesigner.Margin = new System.Windows.Forms.Padding(6);
            this.paDesigner.Name = "paDesigner";
            this.paDesigner.Size = new System.Drawing.Size(624, 554);
            this.paDesigner.TabIndex = 0;
            this.paDesigner.RequiredFocus += new System.EventHandler(this.paDesigner_RequiredFocus);
            this.paDesigner.Load += new System.EventHandler(this.paDesigner_Load);
            // 
            // paReview
            // 
            this.paReview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.paReview.Location = new System.Drawing.Point(0, 94);
            this.paReview.Margin = new System.Windows.Forms.Padding(6);
            this.paReview.Name = "paReview";
            this.paReview.Size = new System.Drawing.Size(624, 554);
            this.paReview.TabIndex = 1;
            this.paReview.RequiredFocus += new System.EventHandler(this.paReview_RequiredFocus);
            this.paReview.SyncBegin += new System.EventHandler(this.paReview_SyncBegin);
            this.paReview.SyncFinished += new System.EventHandler(this.paReview_SyncFinished);
            // 
            // ProjectView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.paDesigner);
            this.Controls.Add(this.paReview);
            this.Controls.Add(this.tabViews);
            this.Controls.Add(this.infoBar);
            this.Controls.Add(this.mainBar);
            this.Controls.Add(this.statusBar);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ProjectView";
            this.Size = new System.Drawing.Size(624, 682);
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.mainBar.ResumeLayout(false);
            this.mainBar.PerformLayout();
            this.infoBar.ResumeLayout(false);
            this.infoBar.PerformLayout();
            this.tabViews.ResumeLayout(false);
            this.tabViews.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        

        #endregion
        private QADesignView paDesigner;
        private QASummaryView paReview;
        #region Components

        private System.Windows.Forms.StatusStrip statusBar;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel tsDatabaseFile;
        private System.Windows.Forms.ToolStripStatusLabel tsLinkActive;
        private System.Windows.Forms.ToolStripStatusLabel tsLinkBroken;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel tsPPTFile;
        private System.Windows.Forms.ToolStrip mainBar;
        private System.Windows.Forms.ToolStripButton cmdNew;
        private System.Windows.Forms.ToolStripButton tsOpen;
        private System.Windows.Forms.ToolStripButton tsSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsAddPPT;
        private System.Windows.Forms.ToolStripButton tsRemovePPT;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsExportExcel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsProperties;
        private System.Windows.Forms.ToolStripButton tsReceiver;
        private System.Windows.Forms.StatusStrip infoBar;
        private System.Windows.Forms.ToolStripStatusLabel tsInfoCaption;
        private System.Windows.Forms.ToolStripStatusLabel tsInfo;
        private System.Windows.Forms.ToolStripStatusLabel tsDT;
        private System.Windows.Forms.ImageList imageList1;
        private SysLib.Controls.Tabs.TabStrip tabViews;
        private SysLib.Controls.Tabs.TabStripButton tabStripButton1;
        private SysLib.Controls.Tabs.TabStripButton tabStripButton2;
        private System.Windows.Forms.ToolStripButton tsHelp;


        #endregion
    }
}
