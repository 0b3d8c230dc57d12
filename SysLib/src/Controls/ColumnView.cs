/*
 * Shows the columns of one database table in a grid, loading them through the connection manager
 * inherited from the base view. The table name comes either from the TableName property or from a
 * linked TableView, whose SelectionChanged event is subscribed in Hook and unsubscribed in Unhook
 * whenever the link changes. Connection and manager events clear the grid and reload it when a
 * connection is up, and GetSelections maps selected grid rows back to the loaded column objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SysLib.DataAccess;

namespace SysLib.Controls {
	public partial class ColumnView : ConnectionManagerBaseView {
		/// <summary>
		/// Bound as the grid's data source, so a grid row index is also an index into this list,
		/// which GetSelections relies on.
		/// </summary>
		private List<DbColumn> columns; 
		private TableView tableView;
		private string _tableName = string.Empty;

		public ColumnView() {
			InitializeComponent();
		}

		~ColumnView() {
			Free();
			Unhook();
			tableView = null;
		}

		private void Free() {
			// The grid is unbound before the list is emptied, so it is never left showing a list
			// being cleared; columns ends up null, which GetSelections treats as nothing selected.
			this.gridView.DataSource = null;
			if (columns != null) {
				columns.Clear();
			}
			columns = null;
		}

		private void Hook() {
			if (tableView != null) {
				tableView.SelectionChanged += new EventHandler(tableView_SelectionChanged);
			}
		}

		private void Unhook() {
			if (tableView != null) {
				tableView.SelectionChanged -= new EventHandler(tableView_SelectionChanged);
			}
		}

		private void LoadColumns() {
			// Columns load only with a connected manager and a non-empty table name; any other
			// case leaves the grid empty.
			if (Manager != null && Manager.IsConnected && _tableName != string.Empty ) {
				columns = Manager.GetTableColumns(_tableName);
				this.gridView.DataSource = columns;
			} else {
				Free();
			}
		}

		private void tableView_SelectionChanged(object sender, EventArgs e) {
			if (tableView == null) {
				return;
			}
			if (tableView.Current == null) {
				Free();
				// The field is reset directly rather than through TableName, so no reload is
				// attempted for a missing table.
				_tableName = string.Empty;
				return;
			}
			this.TableName = tableView.Current.TableName;
		}

		protected override void OnConnected() {
			Free();
			LoadColumns();
		}

		protected override void OnDisconnected() {
			Free();
		}

		protected override void OnManagerChanged() {
			Free();
			if (Manager != null && Manager.IsConnected) {
				LoadColumns();
			}
		}

		public DbColumn[] GetSelections() {
			if (columns != null
					&& gridView.SelectedRows != null
					&& gridView.SelectedRows.Count > 0) {
				List<DbColumn> result = new List<DbColumn>();
				foreach (DataGridViewRow row in gridView.SelectedRows) {
					result.Add(columns[row.Index]);
				}
				return result.ToArray();
			} else {
				return new DbColumn[0];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string TableName {
			get {
				return _tableName;
			}
			set {
				// Assigning the current name again does not reload the columns.
				if (_tableName != value) {
					_tableName = value;
					LoadColumns();
				}
			}
		}

		[Category("Option")]
		[Description("Get/Set Related Table's View.")]
		public TableView TableView {
			get {
				return tableView;
			}
			set {
				if (tableView != value) {
					// The old view is unhooked first so it stops driving this control once
					// replaced.
					Unhook();
					tableView = value;
					Hook();
				}
			}
		}
	}
}
