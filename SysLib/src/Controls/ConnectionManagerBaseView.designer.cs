namespace SysLib.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class ConnectionManagerBaseView
    {
        private IContainer components;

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
            this.SuspendLayout();
            //
            // ConnectionManagerBaseView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ConnectionManagerBaseView";
            this.ResumeLayout(false);
        }
    }
}
