/*
 * Static helpers that set up a WinForms DataGridView and append fixed-width, unsortable text,
 * check box, image and button columns. SetupGrid applies a read-only, full-row-select profile or
 * an editable, cell-select profile, then sets the shared options and clears all columns, so it
 * must run before any Add call. Text, check box and image columns take the grid's ReadOnly flag as
 * it stands when they are added. Each Add method appends the new column and returns it, or returns
 * null when the grid is null. Shorter overloads fill in defaults and forward to the fullest one.
 */
using System.Data.OracleClient;
using System.IO.Compression;
using System.Management;
using System.Net.Sockets;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace SysLib.Controls.Utils {
	public sealed class MsDataGridViewUtils {

		/// <summary>
		/// The private constructor keeps the class static-only.
		/// </summary>
		private MsDataGridViewUtils() { }
		~MsDataGridViewUtils() { }

		public static void SetupGrid(DataGridView gridView) {

			// The default setup is editable, with row headers shown.
			SetupGrid(gridView, MsGridEditStyle.Editable, true);
		}

		public static void SetupGrid(DataGridView gridView, MsGridEditStyle editStyle) {

			SetupGrid(gridView, editStyle, true);
		}

		/// <summary>
		/// An editStyle that is neither Readonly nor Editable leaves the edit and selection
		/// settings as they are, but the shared options and the column clearing still apply.
		/// </summary>
		public static void SetupGrid(DataGridView gridView, MsGridEditStyle editStyle, bool showHeader) {
			if (gridView == null) return;

			if (editStyle == MsGridEditStyle.Readonly) {

				gridView.AllowUserToAddRows = false;
				gridView.AllowUserToDeleteRows = false;
				gridView.EditMode = DataGridViewEditMode.EditProgrammatically;
				gridView.ReadOnly = true;
				gridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			} else if (editStyle == MsGridEditStyle.Editable) {

				gridView.AllowUserToAddRows = true;
				gridView.AllowUserToDeleteRows = true;
				gridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
				gridView.ReadOnly = false;
				gridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
			}

			gridView.AllowUserToOrderColumns = false;
			gridView.AllowUserToResizeRows = false;
			gridView.MultiSelect = false;
			gridView.RowHeadersVisible = showHeader;

			// Any columns added before this call are lost.
			gridView.Columns.Clear();
		}

		public static void ClearColumns(DataGridView gridView) {
			if (gridView == null) return;

			gridView.Columns.Clear();
		}

		public static DataGridViewTextBoxColumn AddColumn(DataGridView gridView, string dataMember
																			, string caption) {
			// The default column is 150 pixels wide and is not read-only.
			return AddColumn(gridView, dataMember, caption, 150, false);
		}

		public static DataGridViewTextBoxColumn AddColumn(DataGridView gridView, string dataMember
																			, string caption
																			, int width) {
			return AddColumn(gridView, dataMember, caption, width, false);
		}

		public static DataGridViewTextBoxColumn AddColumn(DataGridView gridView, string dataMember
																			, string caption
																			, int width, bool IsReadonly) {
			// The minimum width equals the width, so the user cannot shrink the column below its
			// starting size.
			return AddColumn(gridView, dataMember, caption, width, IsReadonly, width);
		}

		public static DataGridViewTextBoxColumn AddColumn(DataGridView gridView, string dataMember
																			, string caption
																			, int width, bool IsReadonly
																			, int minWidth) {
			if (gridView == null) return null;

			DataGridViewTextBoxColumn gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.HeaderText = caption;
			gridColumn.DataPropertyName = dataMember;
			// The grid's flag wins here. For example, after a Readonly setup, a call with
			// IsReadonly false still gives a read-only column. A grid made read-only later does
			// not change this value.
			gridColumn.ReadOnly = (gridView.ReadOnly || IsReadonly);
			gridColumn.Width = width;
			gridColumn.MinimumWidth = minWidth;
			// With no auto-sizing, the Width set above stays fixed. With sorting off, clicking the
			// header does not reorder the rows.
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

			gridView.Columns.Add(gridColumn);

			return gridColumn;
		}

		public static DataGridViewCheckBoxColumn AddCheckBoxColumn(DataGridView gridView, string dataMember
																			, string caption
																			, int width, bool IsReadonly
																			, int minWidth) {
			if (gridView == null) return null;

			DataGridViewCheckBoxColumn gridColumn = new DataGridViewCheckBoxColumn();
			gridColumn.HeaderText = caption;
			gridColumn.DataPropertyName = dataMember;
			gridColumn.ReadOnly = (gridView.ReadOnly || IsReadonly);
			gridColumn.Width = width;
			gridColumn.MinimumWidth = minWidth;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

			gridView.Columns.Add(gridColumn);

			return gridColumn;
		}

		/// <summary>
		/// Same pattern as AddColumn, but for an image column bound to dataMember.
		/// </summary>
		public static DataGridViewImageColumn AddImageColumn(DataGridView gridView, string dataMember
																			, string caption
																			, int width, bool IsReadonly
																			, int minWidth) {
			if (gridView == null) return null;

			DataGridViewImageColumn gridColumn = new DataGridViewImageColumn();
			gridColumn.HeaderText = caption;
			gridColumn.DataPropertyName = dataMember;
			gridColumn.ReadOnly = (gridView.ReadOnly || IsReadonly);
			gridColumn.Width = width;
			gridColumn.MinimumWidth = minWidth;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

			gridView.Columns.Add(gridColumn);

			return gridColumn;
		}

		public static DataGridViewButtonColumn AddButtonColumn(DataGridView gridView
																			, string displayText
																			, string headerText
																			, int width, int minWidth) {
			if (gridView == null) return null;

			DataGridViewButtonColumn gridColumn = new DataGridViewButtonColumn();
			gridColumn.HeaderText = headerText;
			// With UseColumnTextForButtonValue set, every button shows displayText instead of a
			// bound value. No DataPropertyName is set.
			gridColumn.Text = displayText;
			gridColumn.UseColumnTextForButtonValue = true;
			// Unlike the other Add methods, this one ignores the grid's ReadOnly flag.
			gridColumn.ReadOnly = false; // button
			gridColumn.Width = width;
			gridColumn.MinimumWidth = minWidth;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

			gridView.Columns.Add(gridColumn);

			return gridColumn;
		}
	}
}
