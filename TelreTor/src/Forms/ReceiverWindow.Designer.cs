namespace TelreTor.Forms {
    partial class ReceiverWindow {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.receiverView = new TelreTor.Controls.ReceiverView();
            this.SuspendLayout();
            // 
            // receiverView
            // 
            this.receiverView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.receiverView.Location = new System.Drawing.Point(0, 0);
            this.receiverView.Name = "receiverView";
            this.receiverView.Size = new System.Drawing.Size(571, 289);
            this.receiverView.TabIndex = 1;
            // 
            // ReceiverWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(571, 289);
            this.Controls.Add(this.receiverView);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(485, 250);
            this.Name = "ReceiverWindow";
            this.Text = "ReceiverWindow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReceiverWindow_FormClosing);
            this.Load += new System.EventHandler(this.ReceiverWindow_Load);
            this.Shown += new System.EventHandler(this.ReceiverWindow_Shown);
            this.SizeChanged += new System.EventHandler(this.ReceiverWindow_SizeChanged);
            this.ResumeLayout(false);
        }

        private TelreTor.Controls.ReceiverView receiverView;
    }
}
