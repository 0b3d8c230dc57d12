namespace TelreTor.Controls
{
    partial class ReceiverRealtimeView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvItemMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.blockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unblockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unregisterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSenderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetAnswerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.addTeam = new System.Windows.Forms.ToolStripMenuItem();
            this.aToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameTeamsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imgDevices = new System.Windows.Forms.ImageList(this.components);
            this.registerDataSource = new System.Windows.Forms.BindingSource(this.components);
            this.headerMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.nameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.answerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.teamsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Teamscb = new System.Windows.Forms.ComboBox();
            this.wsctb = new System.Windows.Forms.TextBox();
            this.Delbt = new System.Windows.Forms.Button();
            this.Apbt = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lvRegister = new SysLib.Controls.ObjectListView.DataListView();
            this.lvItemMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.registerDataSource)).BeginInit();
            this.headerMenu.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvRegister)).BeginInit();
            this.SuspendLayout();
            // 
            // lvItemMenu
            // 
            this.lvItemMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.toolStripMenuItem3,
            this.blockToolStripMenuItem,
            this.unblockToolStripMenuItem,
            this.unregisterToolStripMenuItem,
            this.deleteSenderToolStripMenuItem,
            this.resetAnswerToolStripMenuItem,
            this.toolStripMenuItem1,
            this.addTeam,
            this.deleteToolStripMenuItem,
            this.renameTeamsToolStripMenuItem});
            this.lvItemMenu.Name = "contextMenuStrip1";
            this.lvItemMenu.Size = new System.Drawing.Size(175, 214);
            this.lvItemMenu.Opening += new System.ComponentModel.CancelEventHandler(this.lvItemMenu_Opening);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.selectAllToolStripMenuItem.Text = "Select All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(171, 6);
            // 
            // blockToolStripMenuItem
            // 
            this.blockToolStripMenuItem.Name = "blockToolStripMenuItem";
            this.blockToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.blockToolStripMenuItem.Text = "Block Sender";
            this.blockToolStripMenuItem.Click += new System.EventHandler(this.blockToolStripMenuItem_Click);
            // 
            // unblockToolStripMenuItem
            // 
            this.unblockToolStripMenuItem.Name = "unblockToolStripMenuItem";
            this.unblockToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.unblockToolStripMenuItem.Text = "Allow Sender";
            this.unblockToolStripMenuItem.Click += new System.EventHandler(this.unblockToolStripMenuItem_Click);
            // 
            // unregisterToolStripMenuItem
            // 
            this.unregisterToolStripMenuItem.Name = "unregisterToolStripMenuItem";
            this.unregisterToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.unregisterToolStripMenuItem.Text = "Delete Name/ID";
            this.unregisterToolStripMenuItem.Click += new System.EventHandler(this.unregisterToolStripMenuItem_Click);
            // 
            // deleteSenderToolStripMenuItem
            // 
            this.deleteSenderToolStripMenuItem.Name = "deleteSenderToolStripMenuItem";
            this.deleteSenderToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.deleteSenderToolStripMenuItem.Text = "Delete Sender";
            this.deleteSenderToolStripMenuItem.Click += new System.EventHandler(this.deleteSenderToolStripMenuItem_Click);
            // 
            // resetAnswerToolStripMenuItem
            // 
            this.resetAnswerToolStripMenuItem.Name = "resetAnswerToolStripMenuItem";
            this.resetAnswerToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.resetAnswerToolStripMenuItem.Text = "Delete Answer";
            this.resetAnswerToolStripMenuItem.Click += new System.EventHandler(this.resetAnswerToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(171, 6);
            // 
            // addTeam
            // 
            this.addTeam.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aToolStripMenuItem,
            this.bToolStripMenuItem,
            this.cToolStripMenuItem,
            this.dToolStripMenuItem,
            this.eToolStripMenuItem,
            this.fToolStripMenuItem,
            this.gToolStripMenuItem,
            this.hToolStripMenuItem,
            this.iToolStripMenuItem,
            this.jToolStripMenuItem});
            this.addTeam.Name = "addTeam";
            this.addTeam.ShowShortcutKeys = false;
            this.addTeam.Size = new System.Drawing.Size(174, 22);
            this.addTeam.Text = "Add to Teams";
            this.addTeam.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.addGroupToolStripMenuItem_DropDownItemClicked);
            // 
            // aToolStripMenuItem
            // 
            this.aToolStripMenuItem.Name = "aToolStripMenuItem";
            this.aToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.aToolStripMenuItem.Text = "A";
            // 
            // bToolStripMenuItem
            // 
            this.bToolStripMenuItem.Name = "bToolStripMenuItem";
            this.bToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.bToolStripMenuItem.Text = "B";
            // 
            // cToolStripMenuItem
            // 
            this.cToolStripMenuItem.Name = "cToolStripMenuItem";
            this.cToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.cToolStripMenuItem.Text = "C";
            // 
            // dToolStripMenuItem
            // 
            this.dToolStripMenuItem.Name = "dToolStripMenuItem";
            this.dToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.dToolStripMenuItem.Text = "D";
            // 
            // eToolStripMenuItem
            // 
            this.eToolStripMenuItem.Name = "eToolStripMenuItem";
            this.eToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.eToolStripMenuItem.Text = "E";
            // 
            // fToolStripMenuItem
            // 
            this.fToolStripMenuItem.Name = "fToolStripMenuItem";
            this.fToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.fToolStripMenuItem.Text = "F";
            // 
            // gToolStripMenuItem
            // 
            this.gToolStripMenuItem.Name = "gToolStripMenuItem";
            this.gToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.gToolStripMenuItem.Text = "G";
            // 
            // hToolStripMenuItem
            // 
            this.hToolStripMenuItem.Name = "hToolStripMenuItem";
            this.hToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.hToolStripMenuItem.Text = "H";
            // 
            // iToolStripMenuItem
            // 
            this.iToolStripMenuItem.Name = "iToolStripMenuItem";
            this.iToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.iToolStripMenuItem.Text = "I";
            // 
            // jToolStripMenuItem
            // 
            this.jToolStripMenuItem.Name = "jToolStripMenuItem";
            this.jToolStripMenuItem.Size = new System.Drawing.Size(83, 22);
            this.jToolStripMenuItem.Text = "J";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.deleteToolStripMenuItem.Text = "Delete from Teams";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // renameTeamsToolStripMenuItem
            // 
            this.renameTeamsToolStripMenuItem.Name = "renameTeamsToolStripMenuItem";
            this.renameTeamsToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.renameTeamsToolStripMenuItem.Text = "Rename Teams";
            this.renameTeamsToolStripMenuItem.Click += new System.EventHandler(this.renameTeamsToolStripMenuItem_Click);
            // 
            // imgDevices
            // 
            this.imgDevices.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgDevices.ImageSize = new System.Drawing.Size(24, 24);
            this.imgDevices.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // headerMenu
            // 
            this.headerMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nameToolStripMenuItem,
            this.iDToolStripMenuItem,
            this.answerToolStripMenuItem,
            this.teamsToolStripMenuItem});
            this.headerMenu.Name = "headerMenu";
            this.headerMenu.Size = new System.Drawing.Size(117, 92);
            // 
            // nameToolStripMenuItem
            // 
            this.nameToolStripMenuItem.Checked = true;
            this.nameToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.nameToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nameToolStripMenuItem.Name = "nameToolStripMenuItem";
            this.nameToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.nameToolStripMenuItem.Text = "Name";
            this.nameToolStripMenuItem.Click += new System.EventHandler(this.nameToolStripMenuItem_Click);
            // 
            // iDToolStripMenuItem
            // 
            this.iDToolStripMenuItem.Checked = true;
            this.iDToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.iDToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.iDToolStripMenuItem.Name = "iDToolStripMenuItem";
            this.iDToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.iDToolStripMenuItem.Text = "ID";
            this.iDToolStripMenuItem.Click += new System.EventHandler(this.iDToolStripMenuItem_Click);
            // 
            // answerToolStripMenuItem
            // 
            this.answerToolStripMenuItem.Checked = true;
            this.answerToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.answerToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.answerToolStripMenuItem.Name = "answerToolStripMenuItem";
            this.answerToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.answerToolStripMenuItem.Text = "Answer";
            this.answerToolStripMenuItem.Click += new System.EventHandler(this.answerToolStripMenuItem_Click);
            // 
            // teamsToolStripMenuItem
            // 
            this.teamsToolStripMenuItem.Checked = true;
            this.teamsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.teamsToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.teamsToolStripMenuItem.Name = "teamsToolStripMenuItem";
            this.teamsToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.teamsToolStripMenuItem.Text = "Teams";
            this.teamsToolStripMenuItem.Click += new System.EventHandler(this.teamsToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.Teamscb);
            this.panel1.Controls.Add(this.wsctb);
            this.panel1.Controls.Add(this.Delbt);
            this.panel1.Controls.Add(this.Apbt);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(506, 46);
            this.panel1.TabIndex = 5;
            // 
            // Teamscb
            // 
            this.Teamscb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Teamscb.FormattingEnabled = true;
            this.Teamscb.Items.AddRange(new object[] {
            "ALL",
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "None"});
            this.Teamscb.Location = new System.Drawing.Point(56, 12);
            this.Teamscb.Name = "Teamscb";
            this.Teamscb.Size = new System.Drawing.Size(54, 21);
            this.Teamscb.TabIndex = 1;
            this.Teamscb.SelectedIndexChanged += new System.EventHandler(this.Teamscb_SelectedIndexChanged);
            this.Teamscb.Click += new System.EventHandler(this.Teamscb_Click);
            // 
            // wsctb
            // 
            this.wsctb.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wsctb.ForeColor = System.Drawing.Color.Navy;
            this.wsctb.Location = new System.Drawing.Point(167, 11);
            this.wsctb.MaxLength = 3;
            this.wsctb.Name = "wsctb";
            this.wsctb.ReadOnly = true;
            this.wsctb.Size = new System.Drawing.Size(56, 26);
            this.wsctb.TabIndex = 3;
            this.wsctb.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.wsctb.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.scoretb_KeyPress);
            // 
            // Delbt
            // 
            this.Delbt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.Delbt.Location = new System.Drawing.Point(291, 10);
            this.Delbt.Name = "Delbt";
            this.Delbt.Size = new System.Drawing.Size(43, 23);
            this.Delbt.TabIndex = 2;
            this.Delbt.Text = "Cancel";
            this.Delbt.UseVisualStyleBackColor = true;
            this.Delbt.Click += new System.EventHandler(this.Delbt_Click);
            // 
            // Apbt
            // 
            this.Apbt.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.Apbt.Location = new System.Drawing.Point(242, 10);
            this.Apbt.Name = "Apbt";
            this.Apbt.Size = new System.Drawing.Size(44, 23);
            this.Apbt.TabIndex = 2;
            this.Apbt.Text = "Edit";
            this.Apbt.UseVisualStyleBackColor = true;
            this.Apbt.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.label2.Location = new System.Drawing.Point(111, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Bonus X:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.label1.Location = new System.Drawing.Point(5, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Teams :";
            // 
            // lvRegister
            // 
            this.lvRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvRegister.ContextMenuStrip = this.lvItemMenu;
            this.lvRegister.DataSource = null;
            this.lvRegister.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lvRegister.Location = new System.Drawing.Point(0, 46);
            this.lvRegister.Margin = new System.Windows.Forms.Padding(2);
            this.lvRegister.Name = "lvRegister";
            this.lvRegister.Size = new System.Drawing.Size(506, 151);
            this.lvRegister.TabIndex = 4;
            this.lvRegister.UseCompatibleStateImageBehavior = false;
            this.lvRegister.View = System.Windows.Forms.View.Details;
            this.lvRegister.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvRegister_MouseDown);
            this.lvRegister.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvRegister_MouseUp);
            // 
            // ReceiverRealtimeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lvRegister);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ReceiverRealtimeView";
            this.Size = new System.Drawing.Size(506, 199);
            this.Load += new System.EventHandler(this.ReceiverRealtimeView_Load);
            this.lvItemMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.registerDataSource)).EndInit();
            this.headerMenu.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvRegister)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ImageList imgDevices;
        private System.Windows.Forms.BindingSource registerDataSource;
        private System.Windows.Forms.ContextMenuStrip headerMenu;
        private System.Windows.Forms.ToolStripMenuItem nameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem iDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem answerToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip lvItemMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem blockToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unblockToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unregisterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteSenderToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem resetAnswerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addTeam;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem iToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem jToolStripMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox Teamscb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button Delbt;
        private System.Windows.Forms.Button Apbt;
        private System.Windows.Forms.TextBox wsctb;
        private SysLib.Controls.ObjectListView.DataListView lvRegister;
        private System.Windows.Forms.ToolStripMenuItem teamsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameTeamsToolStripMenuItem;
    }
}
