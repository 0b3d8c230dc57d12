/*
 * Shows a SysLib.Controls.ProcessMonitor control in a window, docked to fill the whole client
 * area. The constructor builds the layout through the designer method and then replaces the window
 * title.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysLib.Forms
{
	public class ProcessMonitor : System.Windows.Forms.Form
	{
        private SysLib.Controls.ProcessMonitor procMon;
        private System.ComponentModel.IContainer components;

        public ProcessMonitor()
		{
			InitializeComponent();
            // This runs after InitializeComponent, so this title overrides the one the designer
            // method assigns.
            this.Text = "System Process Monitor v2.03";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.procMon = new SysLib.Controls.ProcessMonitor();
            this.SuspendLayout();
            // 
            // procMon
            // 
            this.procMon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.procMon.Location = new System.Drawing.Point(0, 0);
            this.procMon.Name = "procMon";
            this.procMon.Size = new System.Drawing.Size(478, 327);
            this.procMon.TabIndex = 0;
            // 
            // ProcessMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 327);
            this.Controls.Add(this.procMon);
            this.Name = "ProcessMonitor";
            this.Text = "ProcessMonitor";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
