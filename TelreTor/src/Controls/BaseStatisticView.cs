/*
 * Builds rows for a statistics list view, where each row is a label followed by exactly five value
 * columns. The AddItem overloads chain down to one CreateItem, which turns the values into text,
 * and one AddItem, which attaches the row to both the list view and a group. Derived views must
 * assign StatListView before adding rows, because rows are dropped while it is null. Overloads
 * without a color use black, and missing values are padded with null so every row has the same
 * column count.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TelreTor.Controls {
    public class BaseStatisticView : BaseBrokerControl {
        public BaseStatisticView() {
            InitializeComponent();
        }

        /// <summary>
        /// Shorter overloads pass null for the trailing values, and those become empty sub-items,
        /// so a row always has six cells: the label plus five values.
        /// </summary>
        protected ListViewItem CreateItem(String info, Object value, Color foreColor) {
            return CreateItem(info, value, null, null, null, null, foreColor);
        }
        protected ListViewItem CreateItem(String info, Object value, Object value2, Color foreColor) {
            return CreateItem(info, value, value2, null, null, null, foreColor);
        }
        protected ListViewItem CreateItem(String info, Object value, Object value2, Object value3, Color foreColor) {
            return CreateItem(info, value, value2, value3, null, null, foreColor);
        }
        protected ListViewItem CreateItem(String info, Object value, Object value2, Object value3, Object value4, Color foreColor) {
            return CreateItem(info, value, value2, value3, value4, null, foreColor);
        }
        /// <summary>
        /// Converts each value with ToString and writes an empty string for null, so column
        /// positions never shift. For example, CreateItem("Total", 12, null, 3, ...) yields the
        /// cells "Total", "12", "", "3", "", "". Each sub-item gets the same fore color as the row.
        /// </summary>
        protected ListViewItem CreateItem(String info, Object value, Object value2, Object value3, Object value4, Object value5, Color foreColor) {
            ListViewItem lvi = new ListViewItem();
            lvi.Text = info;
            lvi.UseItemStyleForSubItems = true;
            lvi.ForeColor = foreColor;
             
            ListViewItem.ListViewSubItem lvis = null;
            if (value != null) {
                lvis = lvi.SubItems.Add(value.ToString());
                lvis.ForeColor = foreColor;
            } else {
                lvis = lvi.SubItems.Add(string.Empty);
                lvis.ForeColor = foreColor;
            }

            if (value2 != null) {
                lvis = lvi.SubItems.Add(value2.ToString());
                lvis.ForeColor = foreColor;
            } else {
                lvis = lvi.SubItems.Add(string.Empty);
                lvis.ForeColor = foreColor;
            }

            if (value3 != null) {
                lvis = lvi.SubItems.Add(value3.ToString());
                lvis.ForeColor = foreColor;
            } else {
                lvis = lvi.SubItems.Add(string.Empty);
                lvis.ForeColor = foreColor;
            }

            if (value4 != null) {
                lvis = lvi.SubItems.Add(value4.ToString());
                lvis.ForeColor = foreColor;
            } else {
                lvis = lvi.SubItems.Add(string.Empty);
                lvis.ForeColor = foreColor;
            }

            if (value5 != null) {
                lvis = lvi.SubItems.Add(value5.ToString());
                lvis.ForeColor = foreColor;
            } else {
                lvis = lvi.SubItems.Add(string.Empty);
                lvis.ForeColor = foreColor;
            }

            return lvi;
        }


        /// <summary>
        /// All the color overloads funnel into the seven-value overload, which builds the row with
        /// CreateItem and then attaches it to the group.
        /// </summary>
        protected void AddItem(ListViewGroup group, String info, Object value, Color foreColor) {
            AddItem(group, info, value, null, null, null, null, foreColor);
        }
        protected void AddItem(ListViewGroup group, String info, Object value, Object value2, Color foreColor) {
            AddItem(group, info, value, value2, null, null, null, foreColor);
        }
        protected void AddItem(ListViewGroup group, String info, Object value, Object value2, Object value3, Color foreColor) {
            AddItem(group, info, value, value2, value3, null, null, foreColor);
        }
        protected void AddItem(ListViewGroup group, String info, Object value, Object value2, Object value3, Object value4, Color foreColor) {
            AddItem(group, info, value, value2, value3, value4, null, foreColor);
        }
        protected void AddItem(ListViewGroup group, String info, Object value, Object value2, Object value3, Object value4, Object value5, Color foreColor) {
            ListViewItem lvi = CreateItem(info, value, value2, value3, value4, value5, foreColor);
            AddItem(group, lvi);
        }

        /// <summary>
        /// These overloads take no color, fix the text to Color.Black and otherwise behave like the
        /// color overloads.
        /// </summary>
        protected void AddItem(ListViewGroup group, String info, Object value) {
            AddItem(group, info, value, null, Color.Black);
        }
        protected void AddItem(ListViewGroup group, String info, Object value, Object value2) {
            AddItem(group, info, value, value2, Color.Black);
        }
        protected void AddItem(ListViewGroup group, String info, Object value, Object value2, Object value3) {
            AddItem(group, info, value, value2, value3, Color.Black);
        }
        protected void AddItem(ListViewGroup group, String info, Object value, Object value2, Object value3, Object value4) {
            AddItem(group, info, value, value2, value3, value4, Color.Black);
        }
        protected void AddItem(ListViewGroup group, String info, Object value, Object value2, Object value3, Object value4, Object value5) {
            AddItem(group, info, value, value2, value3, value4, value5, Color.Black);
        }

        /// <summary>
        /// The item goes into the list view first and then into the group, since a group shows only
        /// items that also belong to its list view. Returns without effect if the list view is
        /// unset or the item or group is null, so callers get no error for a row that was never
        /// shown.
        /// </summary>
        protected void AddItem(ListViewGroup group, ListViewItem item) {
            if (_lvStats == null || item == null || group == null) return;
            _lvStats.Items.Add(item);
            group.Items.Add(item);
        }

        private ListView _lvStats = null;
        /// <summary>
        /// Backing list view for every AddItem call; it stays null until a subclass assigns it.
        /// </summary>
        protected ListView StatListView { get { return _lvStats; } set { _lvStats = value; } }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container, if one was created, before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // BaseStatisticView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseStatisticView";
            this.Size = new System.Drawing.Size(160, 156);
            this.ResumeLayout(false);
        }
    }
}
