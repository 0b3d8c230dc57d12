/*
 * Shows vote results in five chart views that share one area: one PieView and four BarView
 * instances, which OnStart sets to different modes. The icon handlers keep only one view visible
 * at a time. OnStart and OnStop start and stop all five together. Toggling the answer highlight,
 * from the check box or the handset Answer button, stops every view and starts it again, and so
 * does a config change. The label in the bottom panel is refreshed from the pie's UpdateCompleted
 * event and from OnVisibleChanged.
 */
#region

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TelreTor.Configs;
using TelreTor.Services;
using TelreTor.Models;
using SysLib.Components;
using TelreTor.Properties;
using TelreTor.Devices;

#endregion

namespace TelreTor.Controls
{
    /// <summary>
    /// Hosts five chart views stacked with Dock Fill over one area. The icons in the bottom panel
    /// pick which one is visible, and the check box switches answer highlighting.
    /// </summary>
    public class BarPieView : BaseBrokerControl
    {
        #region Private Fields

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and the null check in Dispose
        /// skips it.
        /// </summary>
        private IContainer components;
        private BarView bar;
        private PieView pie;
        /// <summary>
        /// panel1 is added to Controls last, so WinForms docks it first along the bottom. The Fill
        /// views then share the area above it: 244 − 32 = 212 pixels high.
        /// </summary>
        private Panel panel1;
        private Label label1;
        private PictureBox picPie;
        /// <summary>
        /// picBar starts highlighted, and bar is the only view the designer leaves visible, so the
        /// icon and the shown view agree before any click.
        /// </summary>
        private PictureBox picBar;
        /// <summary>
        /// Its Checked state is copied to ShowAnswer on all five views. The user, the handset
        /// Answer button and OnStart all change it.
        /// </summary>
        private CheckBox checkBox1;
        private PictureBox picBar2;
        private BarView bar2;
        private PictureBox picvBar1;
        private PictureBox picvBar2;
        private BarView Vbar1;
        /// <summary>
        /// Its ActiveControl is set to panel1 in BarPieView_Load.
        /// </summary>
        private ControlDragger dragger;
        private BarView Vbar2;
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// The manager is reached through a static Instance, so its event keeps a reference to this
        /// control until the handler is removed in Dispose or the finalizer.
        /// </summary>
        public BarPieView()
        {
            InitializeComponent();

            // Any change to the current config restarts every chart view so that each BarView
            // picks up the new font and colours.
            TelreTorConfigManager.Instance.OnCurrentConfigChanged += Instance_OnCurrentConfigChanged;
        }

        /// <summary>
        /// Removes the same handler that Dispose(true) removes.
        /// </summary>
        ~BarPieView()
        {
            TelreTorConfigManager.Instance.OnCurrentConfigChanged -= Instance_OnCurrentConfigChanged;
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Mode flags per view: bar counts one vote per register, Vbar1 weights each vote by team
        /// bonus, and bar2 and Vbar2 are those two with XYGraph on. The pie has no mode flags.
        /// </summary>
        protected override void OnStart()
        {
            // Clears any answer highlight from the last run. If the box was checked, this raises
            // CheckedChanged, which restarts every view.
            checkBox1.Checked = false;

            // The designer leaves VoteGraph and XYGraph false on every bar view. These lines set
            // each view's mode for the run, and each assignment comes after that view's Start
            // call.
            bar.Start();
            bar.XYGraph = false;
            bar.VoteGraph = false;
            bar2.Start();
            bar2.XYGraph = true;
            bar2.VoteGraph = false;
            Vbar1.Start();
            Vbar1.XYGraph =  false;
            Vbar1.VoteGraph = true;
            Vbar2.Start();
            Vbar2.XYGraph = true;
            Vbar2.VoteGraph = true;
            pie.Start();
        }

        /// <summary>
        /// Only stops the views; the stats label keeps its last text.
        /// </summary>
        protected override void OnStop()
        {
            bar.Stop();
            pie.Stop();
            bar2.Stop();
            Vbar1.Stop();
            Vbar2.Stop();
        }

        /// <summary>
        /// The Answer button on a handset toggles the highlight, just as the check box does. The
        /// press is ignored while a dialog is open.
        /// </summary>
        protected override void OnOnButtonAck(ButtonAckEventArgs e)
        {
            // Both conditions must hold. Any other button, or a press while a dialog is open,
            // leaves e.Handled unchanged so other handlers can see it. Setting Checked raises
            // CheckedChanged, which restarts all five views.
            if ((e.ButtonType == TelreTorButtonType.Answer) && (!TelreTorDialogOptions.HasDialog))
            {
                checkBox1.Checked = !checkBox1.Checked;
                e.Handled = true;
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// The figures always come from the pie, whichever view is visible. The arguments are
        /// swapped: {1} is the total and {0} the average. For example, 1234 votes with an average
        /// of 2.46 gives "1,234 Total Votes        Avg = 2.5", with the group separator depending
        /// on the culture.
        /// </summary>
        private void UpdateStat()
        {
            string strStat = string.Empty;

            // pie is created in InitializeComponent, so after construction this branch is the one
            // taken. The other two branches apply only if pie is null.
            if (pie != null)
            {
                strStat = string.Format("{1:n0} Total Votes        Avg = {0:n1}", pie.Avg, pie.TotalVotes);
            }
            else if (bar2 != null)
            {
                strStat = string.Format("{1:n0} Totalsss Votes        Avg = {0:n1}", 0, 0);
            }
            else
            {
                strStat = string.Format("{1:n0} Total Votes        Avg = {0:n1}", 0, 0);
            }

            // label1 is AutoSize, so its width follows the length of this text.
            label1.Text = strStat;
        }

        #endregion Private Methods

        #region Event Handlers

        /// <summary>
        /// Each icon handler follows the same rule: show only its own view and highlight only its
        /// own icon. Clicking the icon of the view already shown does nothing.
        /// </summary>
        private void picBar_Click(object sender, EventArgs e)
        {
            if (!bar.Visible)
            {
                picBar.BackColor = Color.OrangeRed;
                picBar2.BackColor = Color.Transparent;
                picPie.BackColor = Color.Transparent;
                picvBar1.BackColor = Color.Transparent;
                picvBar2.BackColor = Color.Transparent;



                // Hiding a view does not call Stop on it. All five stay started between OnStart
                // and OnStop, whichever one is shown.
                bar.Visible = true;
                bar2.Visible = false;
                pie.Visible = false;
                Vbar1.Visible = false;
                Vbar2.Visible = false;
            }
        }

        private void picBar2_Click(object sender, EventArgs e)
        {
            if (!bar2.Visible)
            {
                picBar.BackColor = Color.Transparent;
                picBar2.BackColor = Color.OrangeRed;
                picPie.BackColor = Color.Transparent;
                picvBar1.BackColor = Color.Transparent;
                picvBar2.BackColor = Color.Transparent;

                // Same rule as picBar_Click, applied to bar2 and picBar2.
                bar.Visible = false;
                bar2.Visible = true;
                pie.Visible = false;
                Vbar1.Visible = false;
                Vbar2.Visible = false;
            }
        }

        private void picPie_Click(object sender, EventArgs e)
        {
            if (!pie.Visible)
            {
                picBar.BackColor = Color.Transparent;
                picBar2.BackColor = Color.Transparent;
                picPie.BackColor = Color.OrangeRed;
                picvBar1.BackColor = Color.Transparent;
                picvBar2.BackColor = Color.Transparent;

                bar.Visible = false;
                bar2.Visible = false;
                pie.Visible = true;
                Vbar1.Visible = false;
                Vbar2.Visible = false;
            }
        }

        private void picvBar1_Click(object sender, EventArgs e)
        {
            if (!Vbar1.Visible)
            {
                picBar.BackColor = Color.Transparent;
                picBar2.BackColor = Color.Transparent;
                picPie.BackColor = Color.Transparent;
                picvBar1.BackColor = Color.OrangeRed;
                picvBar2.BackColor = Color.Transparent;

                bar.Visible = false;
                bar2.Visible = false;
                pie.Visible = false;
                Vbar1.Visible = true;
                Vbar2.Visible = false;
            }
        }

        private void picvBar2_Click(object sender, EventArgs e)
        {
            if (!Vbar2.Visible)
            {
                picBar.BackColor = Color.Transparent;
                picBar2.BackColor = Color.Transparent;
                picPie.BackColor = Color.Transparent;
                picvBar1.BackColor = Color.Transparent;
                picvBar2.BackColor = Color.OrangeRed;

                bar.Visible = false;
                bar2.Visible = false;
                pie.Visible = false;
                Vbar1.Visible = false;
                Vbar2.Visible = true;
            }
        }

        /// <summary>
        /// The stats label is redrawn only when the pie finishes an update, so it follows the pie's
        /// data and not the bar views.
        /// </summary>
        private void pie_UpdateCompleted(object sender, EventArgs e)
        {
            UpdateStat();
        }

        /// <summary>
        /// BarView only stores ShowAnswer and reads it while refreshing. Each view is therefore
        /// stopped and started again so that the new setting is drawn.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // ShowAnswer is set on all five views before any is stopped, so every view restarts
            // with the same value.
            bar.ShowAnswer = checkBox1.Checked;
            pie.ShowAnswer = checkBox1.Checked;
            bar2.ShowAnswer = checkBox1.Checked;
            Vbar1.ShowAnswer = checkBox1.Checked;
            Vbar2.ShowAnswer = checkBox1.Checked;

            // Every view is stopped before any is started, matching the order used for config
            // changes.
            bar.Stop();
            bar2.Stop();
            pie.Stop();
            Vbar1.Stop();
            Vbar2.Stop();

            bar.Start();
            bar2.Start();
            pie.Start();
            Vbar1.Start();
            Vbar2.Start();
        }

        /// <summary>
        /// All views are stopped before any is started again. Bar colours are set only when the
        /// items are rebuilt, so a plain recount would keep the old colours.
        /// </summary>
        private void Instance_OnCurrentConfigChanged(object sender, EventArgs e)
        {
            // If any Stop or Start throws, the exception goes back to whoever raised the config
            // change. Views later in the sequence are then left as they were.
            try
            {
                // The null checks let this handler run even if a child view does not exist.
                if (bar != null)
                {
                    bar.Stop();
                }

                if (pie != null)
                {
                    pie.Stop();
                }

                if (bar2 != null)
                {
                    bar2.Stop();
                }
                if (Vbar1 != null)
                {
                    Vbar1.Stop();
                }
                if (Vbar2 != null)
                {
                    Vbar2.Stop();
                }

                if (bar != null)
                {
                    bar.Start();
                }

                if (pie != null)
                {
                    pie.Start();
                }

                if (bar2 != null)
                {
                    bar2.Start();
                }
                if (Vbar1 != null)
                {
                    Vbar1.Start();
                }
                if (Vbar2 != null)
                {
                    Vbar2.Start();
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// This runs both when the view is shown and when it is hidden. Each time it refreshes the
        /// model, rebuilds every graph and then updates the label.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base call runs first, so VisibleChanged subscribers are notified before the
            // model refresh and graph rebuilds below.
            base.OnVisibleChanged(e);

            // The model is refreshed before any graph is rebuilt in this method.
            QAService.Instance.RefreshModel(true);

            // The null checks let this override run even when the child views have not been
            // created.
            if (bar != null)
            {
                bar.RefreshGraphs();
            }

            if (pie != null)
            {
                pie.RefreshGraphs();
            }

            if (bar2 != null)
            {
                bar2.RefreshGraphs();
            }

            if (Vbar1 != null)
            {
                Vbar1.RefreshGraphs();
            }

            if (Vbar2 != null)
            {
                Vbar2.RefreshGraphs();
            }

            // The label is updated here directly, without waiting for the pie's UpdateCompleted
            // event.
            UpdateStat();
        }

        /// <summary>
        /// Load runs after the constructor's InitializeComponent call, so panel1 already exists
        /// here.
        /// </summary>
        private void BarPieView_Load(object sender, EventArgs e)
        {
            dragger.ActiveControl = panel1;
        }
        #endregion Event Handlers

        #region Disposable

        protected override void Dispose(bool disposing)
        {
            // The handler is removed only on an explicit Dispose; the finalizer path removes it
            // separately.
            if (disposing)
            {
                TelreTorConfigManager.Instance.OnCurrentConfigChanged -= Instance_OnCurrentConfigChanged;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base class is disposed last, after this control's own cleanup.
            base.Dispose(disposing);
        }

        #endregion Disposable

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dragger = new SysLib.Components.ControlDragger();
            this.picvBar2 = new System.Windows.Forms.PictureBox();
            this.picBar2 = new System.Windows.Forms.PictureBox();
            this.picPie = new System.Windows.Forms.PictureBox();
            this.picvBar1 = new System.Windows.Forms.PictureBox();
            this.picBar = new System.Windows.Forms.PictureBox();
            this.Vbar2 = new TelreTor.Controls.BarView();
            this.Vbar1 = new TelreTor.Controls.BarView();
            this.bar2 = new TelreTor.Controls.BarView();
            this.bar = new TelreTor.Controls.BarView();
            this.pie = new TelreTor.Controls.PieView();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picvBar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPie)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picvBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBar)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.checkBox1);
            this.panel1.Controls.Add(this.picvBar2);
            this.panel1.Controls.Add(this.picBar2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.picPie);
            this.panel1.Controls.Add(this.picvBar1);
            this.panel1.Controls.Add(this.picBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 212);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 32);
            this.panel1.TabIndex = 2;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.checkBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.checkBox1.Location = new System.Drawing.Point(157, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(141, 30);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "Answer                ";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.label1.Location = new System.Drawing.Point(156, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 24);
            this.label1.TabIndex = 2;
            this.label1.Text = "-";
            // 
            // dragger
            // 
            this.dragger.AutoChangeWindowState = false;
            // 
            // picvBar2
            // 
            this.picvBar2.BackColor = System.Drawing.Color.Transparent;
            this.picvBar2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picvBar2.Image = global::TelreTor.Properties.Resources.trophy_silhouette;
            this.picvBar2.Location = new System.Drawing.Point(130, 3);
            this.picvBar2.Name = "picvBar2";
            this.picvBar2.Size = new System.Drawing.Size(24, 24);
            this.picvBar2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picvBar2.TabIndex = 3;
            this.picvBar2.TabStop = false;
            this.picvBar2.Click += new System.EventHandler(this.picvBar2_Click);
            // 
            // picBar2
            // 
            this.picBar2.BackColor = System.Drawing.Color.Transparent;
            this.picBar2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBar2.Image = global::TelreTor.Properties.Resources.log_11;
            this.picBar2.Location = new System.Drawing.Point(36, 4);
            this.picBar2.Name = "picBar2";
            this.picBar2.Size = new System.Drawing.Size(24, 24);
            this.picBar2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBar2.TabIndex = 3;
            this.picBar2.TabStop = false;
            this.picBar2.Click += new System.EventHandler(this.picBar2_Click);
            // 
            // picPie
            // 
            this.picPie.BackColor = System.Drawing.Color.Transparent;
            this.picPie.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picPie.Image = global::TelreTor.Properties.Resources.pie_chart_2;
            this.picPie.Location = new System.Drawing.Point(67, 4);
            this.picPie.Name = "picPie";
            this.picPie.Size = new System.Drawing.Size(24, 24);
            this.picPie.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picPie.TabIndex = 1;
            this.picPie.TabStop = false;
            this.picPie.Click += new System.EventHandler(this.picPie_Click);
            // 
            // picvBar1
            // 
            this.picvBar1.BackColor = System.Drawing.Color.Transparent;
            this.picvBar1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picvBar1.Image = global::TelreTor.Properties.Resources.trophy_silhouette2;
            this.picvBar1.Location = new System.Drawing.Point(100, 3);
            this.picvBar1.Name = "picvBar1";
            this.picvBar1.Size = new System.Drawing.Size(24, 24);
            this.picvBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picvBar1.TabIndex = 0;
            this.picvBar1.TabStop = false;
            this.picvBar1.Click += new System.EventHandler(this.picvBar1_Click);
            // 
            // picBar
            // 
            this.picBar.BackColor = System.Drawing.Color.OrangeRed;
            this.picBar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBar.Image = global::TelreTor.Properties.Resources.Graph;
            this.picBar.Location = new System.Drawing.Point(4, 4);
            this.picBar.Name = "picBar";
            this.picBar.Size = new System.Drawing.Size(24, 24);
            this.picBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBar.TabIndex = 0;
            this.picBar.TabStop = false;
            this.picBar.Click += new System.EventHandler(this.picBar_Click);
            // 
            // Vbar2
            // 
            this.Vbar2.BackColor = System.Drawing.Color.White;
            this.Vbar2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Vbar2.Location = new System.Drawing.Point(0, 0);
            this.Vbar2.Name = "Vbar2";
            this.Vbar2.ShowAnswer = false;
            this.Vbar2.Size = new System.Drawing.Size(300, 212);
            this.Vbar2.TabIndex = 9;
            this.Vbar2.Visible = false;
            this.Vbar2.VoteGraph = false;
            this.Vbar2.XYGraph = false;
            // 
            // Vbar1
            // 
            this.Vbar1.BackColor = System.Drawing.Color.White;
            this.Vbar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Vbar1.Location = new System.Drawing.Point(0, 0);
            this.Vbar1.Name = "Vbar1";
            this.Vbar1.ShowAnswer = false;
            this.Vbar1.Size = new System.Drawing.Size(300, 212);
            this.Vbar1.TabIndex = 8;
            this.Vbar1.Visible = false;
            this.Vbar1.VoteGraph = false;
            this.Vbar1.XYGraph = false;
            // 
            // bar2
            // 
            this.bar2.BackColor = System.Drawing.Color.White;
            this.bar2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bar2.Location = new System.Drawing.Point(0, 0);
            this.bar2.Name = "bar2";
            this.bar2.ShowAnswer = false;
            this.bar2.Size = new System.Drawing.Size(300, 212);
            this.bar2.TabIndex = 5;
            this.bar2.Visible = false;
            this.bar2.VoteGraph = false;
            this.bar2.XYGraph = false;
            // 
            // bar
            // 
            this.bar.BackColor = System.Drawing.Color.White;
            this.bar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bar.Location = new System.Drawing.Point(0, 0);
            this.bar.Name = "bar";
            this.bar.ShowAnswer = false;
            this.bar.Size = new System.Drawing.Size(300, 212);
            this.bar.TabIndex = 0;
            this.bar.VoteGraph = false;
            this.bar.XYGraph = false;
            // 
            // pie
            // 
            this.pie.BackColor = System.Drawing.Color.White;
            this.pie.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pie.Location = new System.Drawing.Point(0, 0);
            this.pie.Name = "pie";
            this.pie.ShowAnswer = false;
            this.pie.Size = new System.Drawing.Size(300, 212);
            this.pie.TabIndex = 1;
            this.pie.Visible = false;
            this.pie.UpdateCompleted += new System.EventHandler(this.pie_UpdateCompleted);
            // 
            // BarPieView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Vbar2);
            this.Controls.Add(this.Vbar1);
            this.Controls.Add(this.bar2);
            this.Controls.Add(this.bar);
            this.Controls.Add(this.pie);
            this.Controls.Add(this.panel1);
            this.Name = "BarPieView";
            this.Size = new System.Drawing.Size(300, 244);
            this.Load += new System.EventHandler(this.BarPieView_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picvBar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPie)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picvBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
