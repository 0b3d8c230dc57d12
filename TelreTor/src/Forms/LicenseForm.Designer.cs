namespace TelreTor.Forms {
    partial class LicenseForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.lblCustomer = new System.Windows.Forms.Label();
            this.lvModules = new System.Windows.Forms.ListView();
            this.colModule = new System.Windows.Forms.ColumnHeader();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.colInstalled = new System.Windows.Forms.ColumnHeader();
            this.colState = new System.Windows.Forms.ColumnHeader();
            this.chkShowOnStartUp = new System.Windows.Forms.CheckBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCustomer
            // 
            this.lblCustomer.AutoSize = true;
            this.lblCustomer.Location = new System.Drawing.Point(12, 12);
            this.lblCustomer.Name = "lblCustomer";
            this.lblCustomer.Size = new System.Drawing.Size(60, 13);
            this.lblCustomer.TabIndex = 0;
            // 
            // lvModules
            // 
            this.lvModules.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvModules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colModule,
            this.colVersion,
            this.colInstalled,
            this.colState});
            this.lvModules.FullRowSelect = true;
            this.lvModules.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvModules.Location = new System.Drawing.Point(12, 34);
            this.lvModules.MultiSelect = false;
            this.lvModules.Name = "lvModules";
            this.lvModules.Size = new System.Drawing.Size(500, 150);
            this.lvModules.TabIndex = 1;
            this.lvModules.UseCompatibleStateImageBehavior = false;
            this.lvModules.View = System.Windows.Forms.View.Details;
            // 
            // colModule
            // 
            this.colModule.Text = "Module";
            this.colModule.Width = 130;
            // 
            // colVersion
            // 
            this.colVersion.Text = "Version";
            this.colVersion.Width = 60;
            // 
            // colInstalled
            // 
            this.colInstalled.Text = "Installed";
            this.colInstalled.Width = 90;
            // 
            // colState
            // 
            this.colState.Text = "State";
            this.colState.Width = 200;
            // 
            // chkShowOnStartUp
            // 
            this.chkShowOnStartUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowOnStartUp.AutoSize = true;
            this.chkShowOnStartUp.Location = new System.Drawing.Point(12, 197);
            this.chkShowOnStartUp.Name = "chkShowOnStartUp";
            this.chkShowOnStartUp.Size = new System.Drawing.Size(180, 17);
            this.chkShowOnStartUp.TabIndex = 2;
            this.chkShowOnStartUp.Text = "Show this dialog at start-up";
            this.chkShowOnStartUp.UseVisualStyleBackColor = true;
            this.chkShowOnStartUp.CheckedChanged += new System.EventHandler(this.chkShowOnStartUp_CheckedChanged);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(306, 192);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(120, 25);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "Apply Licence...";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(432, 192);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 25);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // LicenseForm
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(524, 229);
            this.Controls.Add(this.lblCustomer);
            this.Controls.Add(this.lvModules);
            this.Controls.Add(this.chkShowOnStartUp);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(420, 200);
            this.Name = "LicenseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TelreTor Licence";
            this.Load += new System.EventHandler(this.LicenseForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblCustomer;
        private System.Windows.Forms.ListView lvModules;
        private System.Windows.Forms.ColumnHeader colModule;
        private System.Windows.Forms.ColumnHeader colVersion;
        private System.Windows.Forms.ColumnHeader colInstalled;
        private System.Windows.Forms.ColumnHeader colState;
        private System.Windows.Forms.CheckBox chkShowOnStartUp;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnClose;
    }
}
