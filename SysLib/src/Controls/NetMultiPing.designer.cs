namespace SysLib.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class NetMultiPing
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtPingHost;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button cmdAddHost;
        private System.Windows.Forms.ListView lvHosts;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.Button cmdRemoveHost;
        private System.Windows.Forms.Button cmdClearHost;
        private SysLib.Components.PingManager pingManager;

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
            this.txtPingHost = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cmdAddHost = new System.Windows.Forms.Button();
            this.lvHosts = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.cmdRemoveHost = new System.Windows.Forms.Button();
            this.cmdClearHost = new System.Windows.Forms.Button();
            this.pingManager = new SysLib.Components.PingManager();
            this.SuspendLayout();
            // 
            // txtPingHost
            // 
            this.txtPingHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPingHost.Location = new System.Drawing.Point(3, 22);
            this.txtPingHost.Name = "txtPingHost";
            this.txtPingHost.Size = new System.Drawing.Size(582, 20);
            this.txtPingHost.TabIndex = 5;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 6);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(126, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "Host Name or IP Address";
            // 
            // cmdAddHost
            // 
            this.cmdAddHost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddHost.Location = new System.Drawing.Point(591, 20);
            this.cmdAddHost.Name = "cmdAddHost";
            this.cmdAddHost.Size = new System.Drawing.Size(75, 23);
            this.cmdAddHost.TabIndex = 6;
            this.cmdAddHost.Text = "Add";
            this.cmdAddHost.UseVisualStyleBackColor = true;
            this.cmdAddHost.Click += new System.EventHandler(this.cmdAddHost_Click);
            // 
            // lvHosts
            // 
            this.lvHosts.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.lvHosts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader11});
            this.lvHosts.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lvHosts.FullRowSelect = true;
            this.lvHosts.HideSelection = false;
            this.lvHosts.Location = new System.Drawing.Point(3, 48);
            this.lvHosts.Name = "lvHosts";
            this.lvHosts.Size = new System.Drawing.Size(582, 219);
            this.lvHosts.TabIndex = 7;
            this.lvHosts.UseCompatibleStateImageBehavior = false;
            this.lvHosts.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Host Name or IP";
            this.columnHeader8.Width = 289;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Reply";
            this.columnHeader9.Width = 162;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "TTL";
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Address";
            this.columnHeader11.Width = 132;
            // 
            // cmdRemoveHost
            // 
            this.cmdRemoveHost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRemoveHost.Location = new System.Drawing.Point(591, 48);
            this.cmdRemoveHost.Name = "cmdRemoveHost";
            this.cmdRemoveHost.Size = new System.Drawing.Size(75, 23);
            this.cmdRemoveHost.TabIndex = 8;
            this.cmdRemoveHost.Text = "Remove";
            this.cmdRemoveHost.UseVisualStyleBackColor = true;
            this.cmdRemoveHost.Click += new System.EventHandler(this.cmdRemoveHost_Click);
            // 
            // cmdClearHost
            // 
            this.cmdClearHost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearHost.Location = new System.Drawing.Point(591, 77);
            this.cmdClearHost.Name = "cmdClearHost";
            this.cmdClearHost.Size = new System.Drawing.Size(75, 23);
            this.cmdClearHost.TabIndex = 9;
            this.cmdClearHost.Text = "Clear";
            this.cmdClearHost.UseVisualStyleBackColor = true;
            this.cmdClearHost.Click += new System.EventHandler(this.cmdClearHost_Click);
            // 
            // pingManager
            // 
            this.pingManager.Interval = 30000;
            this.pingManager.PingProcessFinished += new System.EventHandler(this.pingManager_PingProcessFinished);
            this.pingManager.HostListChanged += new System.EventHandler(this.pingManager_HostListChanged);
            this.pingManager.OnReply += new SysLib.Networks.PingResponseEventHandler(this.pingManager_OnReply);
            this.pingManager.PingProcessStart += new System.EventHandler(this.pingManager_PingProcessStart);
            // 
            // NetMultiPing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdClearHost);
            this.Controls.Add(this.cmdRemoveHost);
            this.Controls.Add(this.lvHosts);
            this.Controls.Add(this.cmdAddHost);
            this.Controls.Add(this.txtPingHost);
            this.Controls.Add(this.label8);
            this.Name = "NetMultiPing";
            this.Size = new System.Drawing.Size(669, 277);
            this.Load += new System.EventHandler(this.NetMultiPing_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
