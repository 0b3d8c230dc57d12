namespace TelreTor.Controls
{
  partial class ReceiverView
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
      this.passwordBar = new TelreTor.Controls.PasswordInfoBar();
      this.summaryBar = new TelreTor.Controls.SummaryView();
      this.realtimeView = new TelreTor.Controls.ReceiverRealtimeView();
      this.groupBar = new TelreTor.Controls.GroupSelectionBar();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.SuspendLayout();
      // 
      // passwordBar
      // 
      this.passwordBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.passwordBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.passwordBar.Location = new System.Drawing.Point(0, 0);
      this.passwordBar.Name = "passwordBar";
      this.passwordBar.Size = new System.Drawing.Size(553, 70);
      this.passwordBar.TabIndex = 0;
      // 
      // summaryBar
      // 
      this.summaryBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.summaryBar.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.summaryBar.Location = new System.Drawing.Point(0, 431);
      this.summaryBar.Name = "summaryBar";
      this.summaryBar.Size = new System.Drawing.Size(553, 28);
      this.summaryBar.TabIndex = 2;
      // 
      // realtimeView
      // 
      this.realtimeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.realtimeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
      this.realtimeView.Location = new System.Drawing.Point(0, 95);
      this.realtimeView.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.realtimeView.Name = "realtimeView";
      this.realtimeView.Size = new System.Drawing.Size(553, 336);
      this.realtimeView.TabIndex = 0;
      this.realtimeView.Load += new System.EventHandler(this.realtimeView_Load);
      // 
      // groupBar
      // 
      this.groupBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.groupBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.groupBar.Location = new System.Drawing.Point(0, 70);
      this.groupBar.Name = "groupBar";
      this.groupBar.Size = new System.Drawing.Size(553, 25);
      this.groupBar.TabIndex = 1;
      this.groupBar.Load += new System.EventHandler(this.groupBar_Load);
      // 
      // splitter1
      // 
      this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter1.Location = new System.Drawing.Point(0, 95);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new System.Drawing.Size(553, 3);
      this.splitter1.TabIndex = 3;
      this.splitter1.TabStop = false;
      // 
      // ReceiverView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitter1);
      this.Controls.Add(this.realtimeView);
      this.Controls.Add(this.summaryBar);
      this.Controls.Add(this.groupBar);
      this.Controls.Add(this.passwordBar);
      this.Name = "ReceiverView";
      this.Size = new System.Drawing.Size(553, 459);
      this.ResumeLayout(false);
    }

    #endregion

    private PasswordInfoBar passwordBar;
    private SummaryView summaryBar;
    private ReceiverRealtimeView realtimeView;
    private GroupSelectionBar groupBar;
    private System.Windows.Forms.Splitter splitter1;
  }
}
