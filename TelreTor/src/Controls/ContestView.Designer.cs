namespace TelreTor.Controls {
    partial class ContestView {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContestView));
            this.imgs = new System.Windows.Forms.ImageList(this.components);
            this.lv = new SysLib.Controls.ListViewEx();
            this.lbFont = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // imgs
            // 
            this.imgs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgs.ImageStream")));
            this.imgs.TransparentColor = System.Drawing.Color.Transparent;
            this.imgs.Images.SetKeyName(0, "Man1.png");
            this.imgs.Images.SetKeyName(1, "Man3.png");
            this.imgs.Images.SetKeyName(2, "Man2.png");
            this.imgs.Images.SetKeyName(3, "Woman1.png");
            this.imgs.Images.SetKeyName(4, "Woman3.png");
            this.imgs.Images.SetKeyName(5, "Woman2.png");
            this.imgs.Images.SetKeyName(6, "Transmit1.png");
            this.imgs.Images.SetKeyName(7, "Transmit3.png");
            this.imgs.Images.SetKeyName(8, "Transmit2.png");
            this.imgs.Images.SetKeyName(9, "Warning.png");
            // 
            // lv
            // 
            this.lv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lv.FullRowSelect = true;
            this.lv.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lv.Location = new System.Drawing.Point(0, 0);
            this.lv.Name = "lv";
            this.lv.Size = new System.Drawing.Size(348, 328);
            this.lv.SmallImageList = this.imgs;
            this.lv.TabIndex = 1;
            this.lv.UseCompatibleStateImageBehavior = false;
            this.lv.View = System.Windows.Forms.View.Details;
            // 
            // lbFont
            // 
            this.lbFont.AutoSize = true;
            this.lbFont.Font = new System.Drawing.Font("Wingdings 2", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.lbFont.Location = new System.Drawing.Point(3, 11);
            this.lbFont.Name = "lbFont";
            this.lbFont.Size = new System.Drawing.Size(18, 14);
            this.lbFont.TabIndex = 2;
            this.lbFont.Text = "P";
            this.lbFont.Visible = false;
            // 
            // ContestView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbFont);
            this.Controls.Add(this.lv);
            this.Name = "ContestView";
            this.Size = new System.Drawing.Size(348, 328);
            this.Load += new System.EventHandler(this.ContestView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ImageList imgs;
        private SysLib.Controls.ListViewEx lv;
        private System.Windows.Forms.Label lbFont;
    }
}
