using System.Windows.Forms;

using SysLib.Controls.ObjectListView;

namespace TelreTor.Controls
{
    partial class TelreTorRawListView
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
            this.components = new System.ComponentModel.Container();
            this.lvRawView = new DataListView();
            this.rawDataSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.lvRawView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rawDataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lvRawView
            // 
            this.lvRawView.DataSource = null;
            this.lvRawView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvRawView.Location = new System.Drawing.Point(0, 0);
            this.lvRawView.Name = "lvRawView";
            this.lvRawView.Size = new System.Drawing.Size(489, 366);
            this.lvRawView.TabIndex = 1;
            this.lvRawView.UseCompatibleStateImageBehavior = false;
            this.lvRawView.View = System.Windows.Forms.View.Details;
            // 
            // FTDIRawListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvRawView);
            this.Name = "FTDIRawListView";
            this.Size = new System.Drawing.Size(489, 366);
            this.Load += new System.EventHandler(this.FTDIRawListView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lvRawView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rawDataSource)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

        private DataListView lvRawView;
        private BindingSource rawDataSource;
    }
}
