/*
 * A WinForms control that lists, in a read-only grid with full-row selection, the tables its
 * connection manager reports for one owner, and returns the rows the user picks as DbTable
 * objects. Connection events, a change of manager and the Owner setter all go through Free and
 * LoadTables, so the tables list and the grid's data source are replaced together. Selections are
 * read back by using each grid row's index as a position in tables. One private delegate backs the
 * public SelectionChanged event and is raised on reloads, mouse presses and selection changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SysLib.DataAccess;
using SysLib.Controls.Utils;

namespace SysLib.Controls
{
    public class TableView : ConnectionManagerBaseView
    {
        public TableView()
            : base() {
            InitializeComponent();
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView gridView;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.gridView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // gridView
            // 
            this.gridView.AllowUserToAddRows = false;
            this.gridView.AllowUserToResizeRows = false;
            this.gridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridView.Location = new System.Drawing.Point(0, 0);
            this.gridView.MultiSelect = false;
            this.gridView.Name = "gridView";
            this.gridView.ReadOnly = true;
            this.gridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridView.Size = new System.Drawing.Size(549, 386);
            this.gridView.TabIndex = 0;
            this.gridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
            this.gridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridView_CellMouseDown);
            this.gridView.SelectionChanged += new System.EventHandler(this.gridView_SelectionChanged);
            // 
            // TableView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridView);
            this.Name = "TableView";
            this.Size = new System.Drawing.Size(549, 386);
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Field(s)

        /// <summary>
        /// Passed unchanged to GetTables on every load; the Owner setter compares new values
        /// against it.
        /// </summary>
        private String _defaultOwner = String.Empty;
        /// <summary>
        /// Null whenever no list is loaded; GetSelections and Current check this before indexing.
        /// </summary>
        private List<DbTable> tables = null;
        /// <summary>
        /// Backing delegate for the public SelectionChanged event; every internal notice raises
        /// this one field.
        /// </summary>
        private EventHandler OnManagerAction;

        #endregion

        #region Method(s)

        /// <summary>
        /// Runs Free during finalization, detaching the grid from the list.
        /// </summary>
        ~TableView() {
            Free();
        }

        /// <summary>
        /// Detaches the grid before emptying the list so no bound rows point into a list being
        /// cleared; safe to call repeatedly because a null tables is skipped.
        /// </summary>
        private void Free() {
            gridView.DataSource = null;
            if (tables != null) tables.Clear();
            tables = null;
        }

        private void LoadTables() {
            if (this.Manager != null && this.Manager.IsConnected) {
                // Rows are bound straight to this list, so a grid row's Index maps back to tables;
                // GetSelections and Current rely on that.
                tables = this.Manager.GetTables(this._defaultOwner);
                gridView.DataSource = tables;
                // Set columns
                gridView.Columns.Clear();
                MsDataGridViewUtils.AddColumn(gridView, "TableName", "Table's Name", 250);
                MsDataGridViewUtils.AddColumn(gridView, "ProviderTableType", "Table's Type", 200);
                // A reload resets the selection, so subscribers are told.
                if (OnManagerAction != null) OnManagerAction(this, EventArgs.Empty);
            }
            else Free();
        }

        private void gridView_SelectionChanged(object sender, EventArgs e) {
            if (OnManagerAction != null) OnManagerAction(this, EventArgs.Empty);
        }

        private void gridView_MouseDown(object sender, MouseEventArgs e) {
            if (OnManagerAction != null) OnManagerAction(this, EventArgs.Empty);
        }

        /// <summary>
        /// A single press can raise the notice from MouseDown, CellMouseDown and SelectionChanged,
        /// so handlers must tolerate repeats.
        /// </summary>
        private void gridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {
            if (OnManagerAction != null) OnManagerAction(this, EventArgs.Empty);
        }

        /// <summary>
        /// Free runs before the reload, so the previous list is emptied and detached even if
        /// loading then fails.
        /// </summary>
        protected override void OnConnected() {
            this.Free();
            this.LoadTables();
        }

        /// <summary>
        /// Only clears; the owner is kept, so a later connect reloads for the same owner.
        /// </summary>
        protected override void OnDisconnected() {
            this.Free();
        }

        /// <summary>
        /// Clearing first keeps rows from the previous manager from staying visible when the new
        /// one is not connected.
        /// </summary>
        protected override void OnManagerChanged() {
            this.Free();
            if (this.Manager != null && this.Manager.IsConnected) {
                this.LoadTables();
            }
        }

        /// <summary>
        /// Never returns null; no tables or no selection gives an empty array.
        /// </summary>
        public DbTable[] GetSelections() {
            // With MultiSelect off, at most one row is selected; if the selected row has Index 2,
            // the result is tables[2]. The result follows the order of SelectedRows.
            if (tables != null
                && gridView.SelectedRows != null && gridView.SelectedRows.Count > 0) {
                List<DbTable> selections = new List<DbTable>();
                foreach (DataGridViewRow row in gridView.SelectedRows) selections.Add(tables[row.Index]);
                return selections.ToArray();
            }
            else return new DbTable[0];
        }

        #endregion

        #region Props

        /// <summary>
        /// Passes straight through to the grid, which the designer sets to single selection.
        /// </summary>
        [Category("Option"), Description("Get/Set is support multi select.")]
        public Boolean MultiSelect {
            get { return gridView.MultiSelect; }
            set { gridView.MultiSelect = value; }
        }

        /// <summary>
        /// Subscribers also hear table reloads and mouse presses, not only selection changes.
        /// </summary>
        public event EventHandler SelectionChanged {
            add { OnManagerAction += value; }
            remove { OnManagerAction -= value; }
        }

        [Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public String Owner {
            get { return _defaultOwner; }
            set {
                // Reloads only on a real change; when disconnected, LoadTables clears the grid
                // instead.
                if (_defaultOwner != value) {
                    _defaultOwner = value;
                    LoadTables();
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public DbTable Current {
            get {

                // Index is checked against tables.Count. With three tables, an index of 3 gives
                // null instead of an out-of-range exception, and so does a missing current row.
                return (tables != null
                    && gridView.CurrentRow != null && gridView.CurrentRow.Index >= 0 && gridView.CurrentRow.Index < tables.Count)
                    ? tables[gridView.CurrentRow.Index] : null;
            }
        }

        #endregion
    }
}
