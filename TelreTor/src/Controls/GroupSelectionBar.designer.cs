using System.Windows.Forms;

namespace TelreTor.Controls
{
    partial class GroupSelectionBar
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
            this.chkGroups = new CheckedListBox();
            this.SuspendLayout();
            // 
            // chkGroups
            // 
            this.chkGroups.CheckOnClick = true;
            this.chkGroups.ColumnWidth = 50;
            this.chkGroups.Dock = DockStyle.Fill;
            this.chkGroups.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.chkGroups.FormattingEnabled = true;
            this.chkGroups.IntegralHeight = false;
            this.chkGroups.Location = new System.Drawing.Point(0, 0);
            this.chkGroups.MultiColumn = true;
            this.chkGroups.Name = "chkGroups";
            this.chkGroups.Size = new System.Drawing.Size(505, 35);
            this.chkGroups.TabIndex = 1;
            this.chkGroups.ItemCheck += new ItemCheckEventHandler(chkGroups_ItemCheck);
            // 
            // GroupSelectionBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(chkGroups);
            this.Name = "GroupSelectionBar";
            this.Size = new System.Drawing.Size(505, 35);
            this.ResumeLayout(false);
        }


        #endregion

        private CheckedListBox chkGroups;
    }
}
