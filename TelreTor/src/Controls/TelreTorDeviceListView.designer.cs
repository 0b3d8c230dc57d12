using System.Windows.Forms;

using SysLib.Controls.ObjectListView;

namespace TelreTor.Controls
{
    partial class TelreTorDeviceListView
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
            this.lvDevices = new DataListView();
            this.olvColumn1 = new OLVColumn();
            this.olvColumn2 = new OLVColumn();
            this.olvColumn3 = new OLVColumn();
            this.deviceDataSource = new System.Windows.Forms.BindingSource(this.components);
            this.imgDevices = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.lvDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lvDevices
            // 
            this.lvDevices.AllColumns.Add(this.olvColumn1);
            this.lvDevices.AllColumns.Add(this.olvColumn2);
            this.lvDevices.AllColumns.Add(this.olvColumn3);
            this.lvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1,
            this.olvColumn2,
            this.olvColumn3});
            this.lvDevices.DataSource = null;
            this.lvDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDevices.FullRowSelect = true;
            this.lvDevices.Location = new System.Drawing.Point(0, 0);
            this.lvDevices.Name = "lvDevices";
            this.lvDevices.Size = new System.Drawing.Size(369, 327);
            this.lvDevices.TabIndex = 1;
            this.lvDevices.TileSize = new System.Drawing.Size(200, 60);
            this.lvDevices.UseCompatibleStateImageBehavior = false;
            this.lvDevices.View = System.Windows.Forms.View.Tile;
            // 
            // imgDevices
            // 
            this.imgDevices.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgDevices.ImageSize = new System.Drawing.Size(48, 48);
            this.imgDevices.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FTDIDeviceListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvDevices);
            this.Name = "FTDIDeviceListView";
            this.Size = new System.Drawing.Size(369, 327);
            this.Load += new System.EventHandler(this.FTDIDeviceListView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lvDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataSource)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

        private DataListView lvDevices;
        private OLVColumn olvColumn1;
        private OLVColumn olvColumn2;
        private OLVColumn olvColumn3;
        private BindingSource deviceDataSource;
        private ImageList imgDevices;
    }
}
