namespace TelreTor.Controls
{
    partial class PieView
    {
        /// <summary> 
        /// 설계자 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.pie = new SysLib.Controls.Charts.PieChart();
            this.legend = new SysLib.Controls.LegendControl();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.dragger = new SysLib.Components.ControlDragger();
            this.controlDragger1 = new SysLib.Components.ControlDragger();
            this.SuspendLayout();
            // 
            // pie
            // 
            this.pie.BackColor = System.Drawing.Color.White;
            this.pie.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pie.Location = new System.Drawing.Point(0, 0);
            this.pie.Name = "pie";
            this.pie.Radius = 200F;
            this.pie.Size = new System.Drawing.Size(284, 255);
            this.pie.TabIndex = 1;
            this.pie.Thickness = 10F;
            // 
            // legend
            // 
            this.legend.AutoScroll = true;
            this.legend.AutoScrollMinSize = new System.Drawing.Size(0, 295);
            this.legend.BackColor = System.Drawing.Color.White;
            this.legend.Dock = System.Windows.Forms.DockStyle.Right;
            this.legend.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.legend.Image = global::TelreTor.Properties.Resources.Chart_3;
            this.legend.Location = new System.Drawing.Point(288, 0);
            this.legend.Name = "legend";
            this.legend.Size = new System.Drawing.Size(148, 255);
            this.legend.TabIndex = 5;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.White;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(284, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 255);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // dragger
            // 
            this.dragger.ActiveControl = this.pie;
            this.dragger.AutoChangeWindowState = false;
            // 
            // controlDragger1
            // 
            this.controlDragger1.ActiveControl = this.legend;
            this.controlDragger1.AutoChangeWindowState = false;
            // 
            // PieView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pie);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.legend);
            this.Name = "PieView";
            this.Size = new System.Drawing.Size(436, 255);
            this.Load += new System.EventHandler(this.PieView_Load);
            this.ResumeLayout(false);

        }

        #endregion
        private SysLib.Controls.Charts.PieChart pie;
        private SysLib.Controls.LegendControl legend;
        private System.Windows.Forms.Splitter splitter1;
        private SysLib.Components.ControlDragger dragger;
        private SysLib.Components.ControlDragger controlDragger1;



    }
}
