/*
 * Attaches to one DataGridView and tracks which row is selected and the item bound to it. It also
 * passes grid setup and column creation through to MsDataGridViewUtils. Setting GridView removes
 * the handlers from the old grid and adds them to the new one. Each handler calls UpdateSelection,
 * which raises SelectedIndexChanged when the tracked row index or its bound item changes. The
 * Delete key, outside cell editing, only raises OnDeletingRows; DeleteSelectedRow is what removes
 * the tracked row and returns its bound item. CurrentSelectedIndex, CurrentObject and both delete
 * methods all read the same two tracked fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SysLib.Controls.Utils;
using SysLib.Reflection;


namespace SysLib.Components
{
    /// <summary>
    ///  MsDataGridViewServerce 일반 DataGridView 사용시 편하게 기능을 제공합니다.
    /// </summary>
    public class MsDataGridViewManager : System.ComponentModel.Component
    {

        #region Private Field

        /// <summary>
        /// Attached grid. The finalizer sets it directly; all other changes go through the GridView
        /// setter, so handlers are added and removed in pairs.
        /// </summary>
        private DataGridView _gridView = null;
        /// <summary>
        /// Row index of the tracked selection, with -1 meaning none. Hook, Unhook and both delete
        /// methods reset it to -1.
        /// </summary>
        private int _lastSelectedIndex = -1;
        /// <summary>
        /// DataBoundItem of the row at _lastSelectedIndex. Comparing it lets UpdateSelection notice
        /// a different item at an unchanged index.
        /// </summary>
        private object _currObj = null;

        #endregion 

        #region Constructor and Destructor
        public MsDataGridViewManager()
            : base()
        {

        }

        /// <summary>
        /// Removes the handlers from any grid still attached, then drops both references.
        /// </summary>
        ~MsDataGridViewManager()
        {
            if (null != _gridView)
                Unhook();

            _currObj = null;
            _gridView = null;
        }


        #endregion 

        #region Public Property 

        
        /// <summary>
        /// Get/Set Target grid view to take control.
        /// </summary>
        [System.ComponentModel.Description("Get/Set Target grid view to take control.")]
        [System.ComponentModel.Category("Grid")]
        public DataGridView GridView
        {
            get { return _gridView; }
            set
            {
                // Assigning the grid that is already attached does nothing, so its handlers are
                // never added twice. Assigning null only unhooks.
                if (_gridView != value)
                {
                    if (_gridView != null)
                        Unhook();

                    _gridView = value;

                    if (_gridView != null)
                        Hook();
                }
            }
        }


        /// <summary>
        /// Get/Set Data Source for grid view.
        /// </summary>
        [System.ComponentModel.Description("Get/Set Data Source for grid view.")]
        [System.ComponentModel.Category("Grid")]
        public object DataSource
        {
            get
            {
                if (_gridView != null)
                    return _gridView.DataSource;
                else
                    return null;
            }

            set
            {
                // With no grid attached the value is discarded, and the getter returns null.
                // Attach the grid before assigning data.
                if ((_gridView != null) && _gridView.DataSource != value)
                    _gridView.DataSource = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public object CurrentObject
        {
            // Null when nothing is tracked. It is also null when the selected row has no bound
            // item, as in an unbound grid.
            get { return _currObj; }
        }

        [System.ComponentModel.Browsable(false)]
        public int CurrentSelectedIndex
        {
            get { return _lastSelectedIndex; }
        }

        [System.ComponentModel.Description("Get/Set Allow to add rows.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Grid")]
        public bool AllowAddRow
        {
            // This property, AllowDeleteRow and ShowRowHeader all read false and ignore writes
            // while no grid is attached. A value set before GridView is therefore lost, so assign
            // GridView first.
            get {
                if (GridView == null) return false;
                return GridView.AllowUserToAddRows; 
            }
            set
            {
                if (GridView == null) return;
                GridView.AllowUserToAddRows = value;
            }
        }

        [System.ComponentModel.Description("Get/Set Allow to delete rows.")]
        [System.ComponentModel.Category("Grid")]
        [System.ComponentModel.Browsable(true)]
        public bool AllowDeleteRow
        {
            get
            {
                if (GridView == null) return false;
                return GridView.AllowUserToDeleteRows; 
            }
            set 
            {
                if (GridView == null) return;
                GridView.AllowUserToDeleteRows = value; 
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Get/Set Show Row Header.")]
        [System.ComponentModel.Category("Grid")]
        public bool ShowRowHeader
        {
            get
            {
                if (GridView == null) return false;
                return GridView.RowHeadersVisible;
            }
            set
            {
                if (GridView == null) return;
                GridView.RowHeadersVisible = value;
            }
        }
        #endregion 

        #region Private Event Hook 

        private void Hook()
        {
            // Clears the tracked selection so a new grid starts with none. The grid's current
            // selection is not read until one of its events fires.
            _lastSelectedIndex = -1;
            _currObj = null;

            if (_gridView == null) return;

            _gridView.SelectionChanged += new EventHandler(_gridView_SelectionChanged);
            _gridView.MouseDown += new MouseEventHandler(_gridView_MouseDown);
            _gridView.CellMouseDown += new DataGridViewCellMouseEventHandler(_gridView_CellMouseDown);
            _gridView.KeyDown += new KeyEventHandler(_gridView_KeyDown);
            _gridView.UserDeletedRow += new DataGridViewRowEventHandler(_gridView_UserDeletedRow);
            _gridView.UserAddedRow += new DataGridViewRowEventHandler(_gridView_UserAddedRow);
        }

        private void Unhook()
        {
            _lastSelectedIndex = -1;
            _currObj = null;

            if (_gridView == null) return;

            // Each removal builds a new delegate. This still finds the one added in Hook, because
            // delegates compare equal when they have the same target and method.
            _gridView.SelectionChanged -= new EventHandler(_gridView_SelectionChanged);
            _gridView.MouseDown -= new MouseEventHandler(_gridView_MouseDown);
            _gridView.CellMouseDown -= new DataGridViewCellMouseEventHandler(_gridView_CellMouseDown);
            _gridView.KeyDown -= new KeyEventHandler(_gridView_KeyDown);
            _gridView.UserDeletedRow -= new DataGridViewRowEventHandler(_gridView_UserDeletedRow);
            _gridView.UserAddedRow -= new DataGridViewRowEventHandler(_gridView_UserAddedRow);
        }

        /// <summary>
        /// Recomputes the selected row from the grid. SelectedIndexChanged is raised when the row
        /// index or the item at it changes.
        /// </summary>
        private void UpdateSelection()
        {
            if (_gridView == null) return;

            // Nothing selected counts as no selection. The event is raised only if a row was
            // tracked before, so repeated empty checks raise nothing.
            if (_gridView.SelectedCells == null || _gridView.SelectedCells.Count <= 0 )
            {
                if (_lastSelectedIndex != -1)
                {
                    _currObj = null;
                    _lastSelectedIndex = -1;
                    this.RaiseSelectedIndexChanged();
                }
                return;
            }

            // The value -2 stays only for selection modes other than FullRowSelect and CellSelect,
            // such as RowHeaderSelect. It fails the idx > -1 test, so those modes are handled like
            // an empty selection.
            int idx = -2;

            if (_gridView.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
            {
                // The last entry of SelectedRows is the row tracked. When several rows are
                // selected, only that one is followed.
                DataGridViewRow row = _gridView.SelectedRows[_gridView.SelectedRows.Count - 1];
                if (row != null)
                    idx = row.Index;
                else
                    idx = -1;
            }
            else if (_gridView.SelectionMode == DataGridViewSelectionMode.CellSelect)
            {
                // In cell mode the row of the last selected cell is tracked, so cells from several
                // rows still give one row index.
                DataGridViewCell cell = _gridView.SelectedCells[_gridView.SelectedCells.Count - 1];

                if (cell != null)
                    idx = cell.RowIndex;
                else
                    idx = -1;
            }

            if (idx > -1)
            {
                // Rows[idx] is read only after idx is known to be a real row index. Another item
                // at the same index, after a delete or a sort, is a new selection too.
                DataGridViewRow row = _gridView.Rows[idx];
                // Example: the index stays 3, but after a sort row 3 holds item B instead of A.
                // The index is equal but the item differs, so _currObj becomes B and the event is
                // raised.
                if (idx != _lastSelectedIndex || row.DataBoundItem != _currObj)
                {
                    _lastSelectedIndex = idx;
                    
                    _currObj = row.DataBoundItem;

                    this.RaiseSelectedIndexChanged();
                }

            }else
            {
                // Reached when idx is -1 or -2. It clears the tracked state and raises the event
                // only if a row was tracked before.
                if (_lastSelectedIndex != -1)
                {
                    _currObj = null;
                    _lastSelectedIndex = -1;
                    this.RaiseSelectedIndexChanged();
                }
            }
        }

        private void RaiseEventHandler(EventHandler del)
        {
            // Without subscribers nothing is invoked. Otherwise the delegate is handed to
            // DelegateInvoker.Invoke with this object and EventArgs.Empty as arguments.
            if (del == null) return;

            DelegateInvoker.Invoke(del, new object[] { this, EventArgs.Empty });
        }

        private void RaiseSelectedIndexChanged()
        {
            if (this.SelectedIndexChanged == null) return;
            this.RaiseEventHandler(this.SelectedIndexChanged);
        }

        private void RaiseOnDeletingRows()
        {
            // OnDeletingRows only notifies subscribers. Removing the row is left to them, for
            // example by calling DeleteSelectedRow.
            if (this.OnDeletingRows == null) return;
            this.RaiseEventHandler(this.OnDeletingRows);
        }

        
        public event EventHandler SelectedIndexChanged;

        public event EventHandler OnDeletingRows;

        #endregion 

        #region Private Event Interceptor 


        
        /// <summary>
        /// Each grid handler in this region refreshes the tracked selection. One click can raise
        /// several of these events, but UpdateSelection compares index and item, so
        /// SelectedIndexChanged fires once per actual change.
        /// </summary>
        private void _gridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (_gridView == null) return;
            this.UpdateSelection();
        }



        private void _gridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (_gridView == null) return;
            this.UpdateSelection();
        }

        private void _gridView_SelectionChanged(object sender, EventArgs e)
        {
            if (_gridView == null) return;
            this.UpdateSelection();
        }


        private void _gridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (_gridView == null) return;

            // The selection is refreshed before OnDeletingRows is raised. Subscribers then read a
            // CurrentSelectedIndex and CurrentObject that match the grid at the moment of the key
            // press.
            this.UpdateSelection();

            // A Delete press while a cell is being edited raises nothing.
            if (e.KeyCode == Keys.Delete && !_gridView.IsCurrentCellInEditMode)
            {
                this.RaiseOnDeletingRows();
            }
        }


        private void _gridView_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (_gridView == null) return;
            this.UpdateSelection();
        }

        private void _gridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {          
            
            if (_gridView == null) return;
            this.UpdateSelection();
        }

        #endregion 

        #region Public Function

        #region SetupGrid
        public void SetupGrid(MsGridEditStyle editStyle, bool showHeader)
        {
            if (GridView == null) return;
            MsDataGridViewUtils.SetupGrid(GridView, editStyle, showHeader);
        }

        public void SetupGrid(MsGridEditStyle editStyle)
        {
            if (GridView == null) return;
            MsDataGridViewUtils.SetupGrid(GridView, editStyle, true);
        }

        /// <summary>
        /// Same as SetupGrid(MsGridEditStyle.Editable, true). The one-argument overload also passes
        /// true for showHeader.
        /// </summary>
        public void SetupGrid()
        {
            if (GridView == null) return;
            MsDataGridViewUtils.SetupGrid(GridView, MsGridEditStyle.Editable, true);
        }

        #endregion 

        #region Column Manager 
        public void ClearColumns()
        {
            if (GridView == null) return;
            MsDataGridViewUtils.ClearColumns(GridView);
        }

        #region AddColumn
        /// <summary>
        /// AddColumn 
        /// </summary>
        public DataGridViewTextBoxColumn AddColumn(string dataMember, string caption, int width, bool IsReadonly, int minWidth)
        {
            if (GridView == null) return null;
            // A read-only grid forces the column read-only whatever IsReadonly says. Example:
            // GridView.ReadOnly true with IsReadonly false passes true; GridView.ReadOnly false
            // passes IsReadonly unchanged.
            return MsDataGridViewUtils.AddColumn(GridView, dataMember, caption, width, GridView.ReadOnly ? true : IsReadonly, minWidth);
        }

        public DataGridViewTextBoxColumn AddColumn(string dataMember, string caption, int width, bool IsReadonly)
        {
            if (GridView == null) return null;
            return MsDataGridViewUtils.AddColumn(GridView, dataMember, caption, width, GridView.ReadOnly ? true : IsReadonly);
        }


        public DataGridViewTextBoxColumn AddColumn(string dataMember, string caption, int width)
        {
            if (GridView == null) return null;
            // No read-only flag or minimum width is passed here, so these are left to
            // MsDataGridViewUtils.AddColumn, as in the two-argument overload below.
            return MsDataGridViewUtils.AddColumn(GridView, dataMember, caption, width);
        }

        public DataGridViewTextBoxColumn AddColumn(string dataMember, string caption)
        {
            if (GridView == null) return null;
            return MsDataGridViewUtils.AddColumn(GridView, dataMember, caption);
        }

        #endregion 

        #region AddCheckBoxColumn

        public DataGridViewCheckBoxColumn AddCheckBoxColumn(string dataMember, string caption, int width, bool IsReadonly, int minWidth)
        {
            if (GridView == null) return null;
            return MsDataGridViewUtils.AddCheckBoxColumn(GridView, dataMember, caption, width, GridView.ReadOnly ? true : IsReadonly, minWidth);
        }

        public DataGridViewCheckBoxColumn AddCheckBoxColumn(string dataMember, string caption, int width, bool IsReadonly)
        {
            if (GridView == null) return null;
            // The width is also passed as the minimum width, so the column cannot be narrowed
            // below its starting size.
            return MsDataGridViewUtils.AddCheckBoxColumn(GridView, dataMember, caption, width, GridView.ReadOnly ? true : IsReadonly, width);
        }
        public DataGridViewCheckBoxColumn AddCheckBoxColumn(string dataMember, string caption, int width)
        {
            if (GridView == null) return null;
            // Read-only follows the grid alone, and the minimum width equals the width.
            return MsDataGridViewUtils.AddCheckBoxColumn(GridView, dataMember, caption, width, GridView.ReadOnly, width);
        }

        public DataGridViewCheckBoxColumn AddCheckBoxColumn(string dataMember, string caption)
        {
            // Uses a width of 100 and takes read-only from the grid through the overload above.
            return AddCheckBoxColumn(dataMember, caption, 100);
        }

        #endregion 

        #region Image Column
        public DataGridViewImageColumn AddImageColumn(string dataMember, string caption, int width, bool IsReadonly, int minWidth)
        {
            if (GridView == null) return null;
            return MsDataGridViewUtils.AddImageColumn(GridView, dataMember, caption, width, this.GridView.ReadOnly ? true : IsReadonly, minWidth);
        }

        public DataGridViewImageColumn AddImageColumn(string dataMember, string caption, int width, bool IsReadonly)
        {
            // The minimum width equals the width. This routes into the full overload, so a
            // read-only grid still forces a read-only column.
            return this.AddImageColumn(dataMember, caption, width, IsReadonly, width);
        }

        public DataGridViewImageColumn AddImageColumn(string dataMember, string caption, int width)
        {
            // IsReadonly is false, but a read-only grid still makes the column read-only through
            // the full overload.
            return this.AddImageColumn(dataMember, caption, width, false); 
        }
        
        public DataGridViewImageColumn AddImageColumn(string dataMember, string caption)
        {
            // Uses a width and minimum width of 150, with read-only set only if the grid is
            // read-only.
            return AddImageColumn(dataMember, caption, 150, false);
        }
        #endregion 
        
        #region Column 

        public DataGridViewButtonColumn AddButtonColumn(string displayText, string headerText, int width, int minWidth)
        {
            if (GridView == null) return null;
            return MsDataGridViewUtils.AddButtonColumn(GridView, displayText, headerText, width, minWidth);
        }

        public DataGridViewButtonColumn AddButtonColumn(string displayText, string headerText, int width)
        {
            if (GridView == null) return null;
            // The minimum width equals the width.
            return MsDataGridViewUtils.AddButtonColumn(GridView, displayText, headerText, width, width);
        }
        
        public DataGridViewButtonColumn AddButtonColumn(string displayText, string headerText)
        {
            // Uses a width of 150, passed on through the overload above as both width and minimum
            // width.
            return AddButtonColumn(displayText, headerText, 150);
        }
        
        public DataGridViewButtonColumn AddButtonColumn(string displayText)
        {
            // The button text also serves as the header text.
            return AddButtonColumn(displayText, displayText);
        }
        #endregion 


        #endregion

        #region Delete Row
        /// <summary>
        /// DeleteSelectedRow.
        /// </summary>
        /// <remarks> 
        /// T 타입을 지정하면 삭제한 객체를 반환 받을 수 잇습니다. (하지만 DataBinding 사용시 불가능), 
        /// BindingList&lt;T&gt; 를 사용한 DataBinding을 할시 가능.
        /// </remarks>
        /// <typeparam name="T"> 삭제된 객체를 받을 수 있는 방식입니다.</typeparam>
        public T DeleteSelectedRow<T>()
        {
            if (_gridView == null) return default(T);

            Type targetType = typeof(T);

            // Unlike the non-generic overload, this does not refresh the selection first. It
            // relies on the index recorded by the last grid event.
            if (_lastSelectedIndex < 0)
                return default(T);

            object removedObj = null;
        	try
			{
        		// An out-of-range index or a failing Remove lands in the catch. The exception is
        		// reported in Ignore mode, nothing is returned, and the method continues.
        		DataGridViewRow row = _gridView.Rows[_lastSelectedIndex];
        		if (row == null) return default(T);

        		removedObj = row.DataBoundItem;

        		_gridView.Rows.Remove(row);
        	}
        	catch (Exception ex)
        	{
        		ExceptionManager.Instance.Report("Detected exception during DeleteCurrentRow operation.", ex, ExceptionMode.Ignore,
        		                                 this.GetType(), System.Reflection.MethodBase.GetCurrentMethod());
        		removedObj = null;
        	}

        	// With the index forced to -1, the refresh below raises SelectedIndexChanged for any
        	// row the grid still selects. If nothing is selected, no event is raised, because the
        	// index already reads -1.
        	_lastSelectedIndex = -1;

            this.UpdateSelection();
            if (null != removedObj)
            {
                // On a type mismatch the row is still removed from the grid. Two info lines are
                // logged and default(T) is returned. Example: a DataTable-bound grid yields
                // DataRowView items, so asking for T = DataRow returns null.
                if (!(removedObj is T))
                {
                    DebugManager.Instance.Info("DeleteSelectedRow<T>  Detected type mismatch. so object will deleted from grid but cannot stored in removed object results.", this.GetType(), System.Reflection.MethodBase.GetCurrentMethod());
                    DebugManager.Instance.Info(string.Format("Instance Type : {0}, Target Type : {1}", removedObj.GetType(), targetType), this.GetType(), System.Reflection.MethodBase.GetCurrentMethod());
                    return default(T);
                }
                else
                    return (T)removedObj;
            }

            return default(T);
        }

        /// <summary>
        /// DeleteSelectedRow.
        /// </summary>
        public object DeleteSelectedRow()
        {
            if (_gridView == null) return null;
            // Refreshes first so the index matches the grid's current selection, even if no grid
            // event has arrived since it changed.
            this.UpdateSelection();

            if (_lastSelectedIndex < 0)
                return null;

            object removedObj = null;

            try
            {
                DataGridViewRow row = _gridView.Rows[_lastSelectedIndex];
                if (row == null) return null;

                removedObj = row.DataBoundItem;

                _gridView.Rows.Remove(row);
            }
            catch (Exception ex)
            {
                ExceptionManager.Instance.Report("Detected exception during DeleteCurrentRow operation.", ex, ExceptionMode.Ignore,
                                                 this.GetType(), System.Reflection.MethodBase.GetCurrentMethod());
                removedObj = null;
            }

            // Reset as in the generic overload, so the following refresh reports any row the grid
            // now selects.
            _lastSelectedIndex = -1;

            this.UpdateSelection();

            // Returns null when nothing was tracked, when the removal failed, or when the removed
            // row had no bound item.
            return removedObj;

        }
        #endregion

        #endregion 
    }
}
