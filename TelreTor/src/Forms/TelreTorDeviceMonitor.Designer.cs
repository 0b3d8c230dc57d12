namespace TelreTor.Forms
{
	partial class TelreTorDeviceMonitor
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TelreTorDeviceMonitor));
            this.panel1 = new System.Windows.Forms.Panel();
            this.rawView = new TelreTor.Controls.TelreTorRawListView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel3 = new System.Windows.Forms.Panel();
            this.deviceView = new TelreTor.Controls.TelreTorDeviceListView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsStart = new System.Windows.Forms.ToolStripButton();
            this.tsShutdown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsPlay = new System.Windows.Forms.ToolStripButton();
            this.tsPause = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSetPassword = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsCyclePorts = new System.Windows.Forms.ToolStripButton();
            this.imgDevices = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tsPassword = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tsRoomNumber = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.txtRoomServerName = new System.Windows.Forms.ToolStripTextBox();
            this.tsUseDefault = new System.Windows.Forms.ToolStripButton();
            this.tsUseLocal = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.tsStartLocalServer = new System.Windows.Forms.ToolStripButton();
            this.tsStopLocalServer = new System.Windows.Forms.ToolStripButton();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rawView);
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(657, 383);
            this.panel1.TabIndex = 0;
            // 
            // rawView
            // 
            this.rawView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rawView.Location = new System.Drawing.Point(189, 0);
            this.rawView.Name = "rawView";
            this.rawView.Size = new System.Drawing.Size(468, 383);
            this.rawView.TabIndex = 6;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(186, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 383);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.deviceView);
            this.panel3.Controls.Add(this.toolStrip1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(186, 383);
            this.panel3.TabIndex = 7;
            // 
            // deviceView
            // 
            this.deviceView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceView.Location = new System.Drawing.Point(0, 25);
            this.deviceView.Name = "deviceView";
            this.deviceView.Size = new System.Drawing.Size(186, 358);
            this.deviceView.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStart,
            this.tsShutdown,
            this.toolStripSeparator5,
            this.tsPlay,
            this.tsPause,
            this.toolStripSeparator1,
            this.tsSetPassword,
            this.toolStripSeparator6,
            this.tsCyclePorts});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(186, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsStart
            // 
            this.tsStart.AutoToolTip = false;
            this.tsStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsStart.Image = ((System.Drawing.Image)(resources.GetObject("tsStart.Image")));
            this.tsStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsStart.Name = "tsStart";
            this.tsStart.Size = new System.Drawing.Size(23, 22);
            this.tsStart.Text = "Start";
            this.tsStart.Click += new System.EventHandler(this.tsStart_Click);
            // 
            // tsShutdown
            // 
            this.tsShutdown.AutoToolTip = false;
            this.tsShutdown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsShutdown.Image = ((System.Drawing.Image)(resources.GetObject("tsShutdown.Image")));
            this.tsShutdown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsShutdown.Name = "tsShutdown";
            this.tsShutdown.Size = new System.Drawing.Size(23, 22);
            this.tsShutdown.Text = "Shutdown";
            this.tsShutdown.Click += new System.EventHandler(this.tsShutdown_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // tsPlay
            // 
            this.tsPlay.AutoToolTip = false;
            this.tsPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsPlay.Image = ((System.Drawing.Image)(resources.GetObject("tsPlay.Image")));
            this.tsPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsPlay.Name = "tsPlay";
            this.tsPlay.Size = new System.Drawing.Size(23, 22);
            this.tsPlay.Text = "Play";
            this.tsPlay.Click += new System.EventHandler(this.tsPlay_Click);
            // 
            // tsPause
            // 
            this.tsPause.AutoToolTip = false;
            this.tsPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsPause.Image = ((System.Drawing.Image)(resources.GetObject("tsPause.Image")));
            this.tsPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsPause.Name = "tsPause";
            this.tsPause.Size = new System.Drawing.Size(23, 22);
            this.tsPause.Text = "Pause";
            this.tsPause.Click += new System.EventHandler(this.tsPause_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsSetPassword
            // 
            this.tsSetPassword.AutoToolTip = false;
            this.tsSetPassword.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsSetPassword.Image = ((System.Drawing.Image)(resources.GetObject("tsSetPassword.Image")));
            this.tsSetPassword.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSetPassword.Name = "tsSetPassword";
            this.tsSetPassword.Size = new System.Drawing.Size(23, 22);
            this.tsSetPassword.Text = "Set Password";
            this.tsSetPassword.Click += new System.EventHandler(this.tsSetPassword_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // tsCyclePorts
            // 
            this.tsCyclePorts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsCyclePorts.Image = ((System.Drawing.Image)(resources.GetObject("tsCyclePorts.Image")));
            this.tsCyclePorts.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsCyclePorts.Name = "tsCyclePorts";
            this.tsCyclePorts.Size = new System.Drawing.Size(23, 22);
            this.tsCyclePorts.Text = "Unplug and Replug devices";
            this.tsCyclePorts.Click += new System.EventHandler(this.tsCyclePorts_Click);
            // 
            // imgDevices
            // 
            this.imgDevices.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgDevices.ImageSize = new System.Drawing.Size(48, 48);
            this.imgDevices.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tsPassword,
            this.toolStripSeparator2,
            this.toolStripLabel2,
            this.tsRoomNumber,
            this.toolStripSeparator3,
            this.toolStripLabel3,
            this.txtRoomServerName,
            this.tsUseDefault,
            this.tsUseLocal,
            this.toolStripSeparator4,
            this.toolStripLabel4,
            this.tsStartLocalServer,
            this.tsStopLocalServer});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip2.Size = new System.Drawing.Size(657, 25);
            this.toolStrip2.TabIndex = 9;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(63, 22);
            this.toolStripLabel1.Text = "Password :";
            // 
            // tsPassword
            // 
            this.tsPassword.AutoSize = false;
            this.tsPassword.AutoToolTip = true;
            this.tsPassword.BackColor = System.Drawing.Color.White;
            this.tsPassword.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsPassword.ForeColor = System.Drawing.Color.Green;
            this.tsPassword.Name = "tsPassword";
            this.tsPassword.Size = new System.Drawing.Size(40, 22);
            this.tsPassword.Text = "000";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(45, 22);
            this.toolStripLabel2.Text = "Room :";
            // 
            // tsRoomNumber
            // 
            this.tsRoomNumber.AutoSize = false;
            this.tsRoomNumber.AutoToolTip = true;
            this.tsRoomNumber.BackColor = System.Drawing.Color.White;
            this.tsRoomNumber.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsRoomNumber.ForeColor = System.Drawing.Color.Green;
            this.tsRoomNumber.Name = "tsRoomNumber";
            this.tsRoomNumber.Size = new System.Drawing.Size(50, 22);
            this.tsRoomNumber.Text = "0000";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(74, 22);
            this.toolStripLabel3.Text = "Room Server";
            // 
            // txtRoomServerName
            // 
            this.txtRoomServerName.AutoSize = false;
            this.txtRoomServerName.AutoToolTip = true;
            this.txtRoomServerName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRoomServerName.Name = "txtRoomServerName";
            this.txtRoomServerName.Size = new System.Drawing.Size(100, 23);
            // 
            // tsUseDefault
            // 
            this.tsUseDefault.AutoToolTip = false;
            this.tsUseDefault.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsUseDefault.Image = ((System.Drawing.Image)(resources.GetObject("tsUseDefault.Image")));
            this.tsUseDefault.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsUseDefault.Name = "tsUseDefault";
            this.tsUseDefault.Size = new System.Drawing.Size(23, 22);
            this.tsUseDefault.Text = "Change to Default Room Server";
            this.tsUseDefault.Click += new System.EventHandler(this.tsUseDefault_Click);
            // 
            // tsUseLocal
            // 
            this.tsUseLocal.AutoToolTip = false;
            this.tsUseLocal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsUseLocal.Image = ((System.Drawing.Image)(resources.GetObject("tsUseLocal.Image")));
            this.tsUseLocal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsUseLocal.Name = "tsUseLocal";
            this.tsUseLocal.Size = new System.Drawing.Size(23, 22);
            this.tsUseLocal.Text = "Change to Local Room Server";
            this.tsUseLocal.Click += new System.EventHandler(this.tsUseLocal_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(70, 22);
            this.toolStripLabel4.Text = "Local Server";
            // 
            // tsStartLocalServer
            // 
            this.tsStartLocalServer.AutoToolTip = false;
            this.tsStartLocalServer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsStartLocalServer.Image = ((System.Drawing.Image)(resources.GetObject("tsStartLocalServer.Image")));
            this.tsStartLocalServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsStartLocalServer.Name = "tsStartLocalServer";
            this.tsStartLocalServer.Size = new System.Drawing.Size(23, 22);
            this.tsStartLocalServer.Text = "Start Local Room Server";
            this.tsStartLocalServer.Click += new System.EventHandler(this.tsStartLocalServer_Click);
            // 
            // tsStopLocalServer
            // 
            this.tsStopLocalServer.AutoToolTip = false;
            this.tsStopLocalServer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsStopLocalServer.Image = ((System.Drawing.Image)(resources.GetObject("tsStopLocalServer.Image")));
            this.tsStopLocalServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsStopLocalServer.Name = "tsStopLocalServer";
            this.tsStopLocalServer.Size = new System.Drawing.Size(23, 22);
            this.tsStopLocalServer.Text = "Shutdown Local Room Server";
            this.tsStopLocalServer.Click += new System.EventHandler(this.tsStopLocalServer_Click);
            // 
            // TelreTorDeviceMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(657, 408);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip2);
            this.Name = "TelreTorDeviceMonitor";
            this.Text = "TelreTor Devices and WiFi Service Monitor v2.03";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TelreTorDeviceMonitor_FormClosing);
            this.Load += new System.EventHandler(this.TelreTorDeviceMonitor_Load);
            this.Shown += new System.EventHandler(this.TelreTorDeviceMonitor_Shown);
            this.Resize += new System.EventHandler(this.TelreTorDeviceMonitor_Resize);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        private System.Windows.Forms.Panel panel1;
        private TelreTor.Controls.TelreTorDeviceListView deviceView;
        private System.Windows.Forms.Splitter splitter1;
        private TelreTor.Controls.TelreTorRawListView rawView;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsStart;
        private System.Windows.Forms.ToolStripButton tsShutdown;
        private System.Windows.Forms.ToolStripButton tsPlay;
        private System.Windows.Forms.ToolStripButton tsPause;
        private System.Windows.Forms.ImageList imgDevices;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsSetPassword;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel tsPassword;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripLabel tsRoomNumber;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripTextBox txtRoomServerName;
        private System.Windows.Forms.ToolStripButton tsUseDefault;
        private System.Windows.Forms.ToolStripButton tsUseLocal;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStripButton tsStartLocalServer;
        private System.Windows.Forms.ToolStripButton tsStopLocalServer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tsCyclePorts;
    }
}
