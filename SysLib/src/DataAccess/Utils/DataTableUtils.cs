/*
 * Cleans up a DataTable: Compact works on a copy, names columns, drops rows and columns whose
 * cells hold only null or DBNull, strips one leading single quote from cell text, then drops empty
 * rows again and renames columns by their final positions. Row and column trimming first estimate
 * how far data reaches by halving an index until a window of scanRange entries around it holds a
 * value, then check each entry below that bound one by one. The public IsEmptyRow and
 * IsEmptyColumn overloads supply that emptiness test. Generated column names follow the static
 * ColumnStyle, shared by every caller in the process. Errors inside each step are reported through
 * ExceptionManager in Ignore mode and the loops call Application.DoEvents between items, so a
 * table can be left partly processed and UI events may run mid-step.
 */
using System;
using System.Data;
using System.Collections;

namespace SysLib.DataAccess.Utils
{
    /// <summary>
    /// DataTableUtils class
    /// </summary>
    public class DataTableUtils
    {
        /// <summary>
        /// Process-wide setting read by RenameColumn through GetColumnName; a change affects every
        /// later Compact call from any caller.
        /// </summary>
        private static ColumnRenamerStyle _columnStyle;
        /// <summary>
        /// 
        /// </summary>
        public static ColumnRenamerStyle ColumnStyle
        {
            set
            {
                _columnStyle = value;
            }
            get
            {
                return _columnStyle;
            }
        }

        /// <summary>
        /// 检查是否为表中的无用行块
        /// </summary>
        /// <param name="table"></param>
        /// <param name="rowindex"></param>
        /// <param name="scanRange"></param>
        /// <returns></returns>
        private static bool IsNullRowBlock(DataTable table, int rowindex, int scanRange)
        {
            // A scanRange of zero or less is treated as 1, so at least the rows just around
            // rowindex are checked.
            int temp = scanRange;
            if (temp <= 0)
            {
                temp = 1;
            }
            if (table == null)
            {
                return true;
            }
            // Checks rows in [rowindex - range, rowindex + range) clipped to the table, e.g.
            // rowindex 10 and range 3 check rows 7 to 12; true means no row in that window holds a
            // value.
            int low = rowindex - temp;
            int hight = rowindex + temp;
            if (low < 0)
            {
                low = 0;
            }
            if (hight > table.Rows.Count)
            {
                hight = table.Rows.Count;
            }
            for (int i = low; i < hight; i++)
            {
                if (IsEmptyRow(table.Rows[i], table.Columns) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查是否表中的无效列块
        /// </summary>
        /// <param name="table"></param>
        /// <param name="columnindex"></param>
        /// <param name="scanRange"></param>
        /// <returns></returns>
        private static bool IsNullColumnBlock(DataTable table, int columnindex, int scanRange)
        {
            // Same window rule as IsNullRowBlock, applied to column indexes: zero or negative
            // range becomes 1 and a null table counts as empty.
            int temp = scanRange;
            if (temp <= 0)
            {
                temp = 1;
            }
            if (table == null)
            {
                return true;
            }

            // Checks columns in [columnindex - range, columnindex + range) clipped to the column
            // count; any column with a value makes the block non-empty.
            int low = columnindex - temp;
            int hight = columnindex + temp;
            if (low < 0)
            {
                low = 0;
            }
            if (hight > table.Columns.Count)
            {
                hight = table.Columns.Count;
            }
            for (int i = low; i < hight; i++)
            {
                if (DataTableUtils.IsEmptyColumn(table.Columns[i], table.Rows) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 预测表的有效数据行
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ScanRange"></param>
        /// <returns></returns>
        private static int PredictMaxRowCount(DataTable value, int scanRange)
        {
            if (value == null)
            {
                return 0;
            }
            if (value.Rows == null || value.Rows.Count <= 0)
            {
                return 0;
            }
            // Tables with fewer rows than scanRange are kept whole; otherwise the search starts
            // probing at the row count.
            if (value.Rows.Count < scanRange)
            {
                return value.Rows.Count;
            }
            return PredictMaxRowCount(value, value.Rows.Count, scanRange);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="maxindex"></param>
        /// <param name="scanRange"></param>
        /// <returns></returns>
        private static int PredictMaxRowCount(DataTable value, int maxindex, int scanRange)
        {
            // maxindex reaches 0 only after every probed window was empty; scanRange is returned
            // and CompactRow then caps it at the row count.
            if (maxindex == 0)//0 row;
            {
                return scanRange;
            }
            // Halves the probe while the window around it is empty, e.g. 1000 rows, range 10, data
            // only in rows 0 to 99: windows at 1000, 500, 250 and 125 are empty, the one at 62
            // holds data, so 124 is returned.
            if (DataTableUtils.IsNullRowBlock(value, maxindex, scanRange) == true) //null block
            {
                int newindex = maxindex / 2;
                return DataTableUtils.PredictMaxRowCount(value, newindex, scanRange);
            }
            else //not null block
            {
                // Doubling steps back over the last halving so rows between this probe and the
                // previous empty one are still examined; rows at or past the returned bound are
                // not copied by CompactRow.
                return maxindex * 2;
            }
        }

        /// <summary>
        /// 预测表的有效数据列索引
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ScanRange"></param>
        /// <returns></returns>
        private static int PredictMaxColumnCount(DataTable value, int ScanRange)
        {
            if (value == null)
            {
                return 0;
            }
            if (value.Columns == null || value.Columns.Count <= 0)
            {
                return 0;
            }
            // Tables with fewer columns than ScanRange keep every column for the per-column check.
            if (value.Columns.Count < ScanRange)
            {
                return value.Columns.Count;
            }
            return PredictMaxColumnCount(value, value.Columns.Count, ScanRange);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="maxindex"></param>
        /// <param name="scanRange"></param>
        /// <returns></returns>
        private static int PredictMaxColumnCount(DataTable value, int maxindex, int scanRange)
        {
            // When all probed windows are empty the result is scanRange, so after CompactColumn's
            // cap only the first scanRange columns are checked one by one and the rest are removed
            // unchecked.
            if (maxindex == 0)//0 column;
            {
                return scanRange;
            }
            if (DataTableUtils.IsNullColumnBlock(value, maxindex, scanRange) == true) //null block
            {
                int newIndex = maxindex / 2;
                return DataTableUtils.PredictMaxColumnCount(value, newIndex, scanRange);
            }
            else //not null block
            {
                // Data may lie anywhere between the probes, so every column is kept for the
                // per-column check in CompactColumn.
                return value.Columns.Count;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ScanRange"></param>
        private static void CompactColumn(DataTable value, int ScanRange)
        {
            if (value == null)
            {
                return;
            }
            // Columns from maxIndex on are removed without an emptiness check.
            int maxIndex = PredictMaxColumnCount(value, ScanRange);

            if (maxIndex > value.Columns.Count)
            {
                maxIndex = value.Columns.Count;
            }

            // Columns are gathered first and removed afterwards, since removing while indexing
            // value.Columns would shift the remaining indexes.
            ArrayList rm = new ArrayList();
            try
            {
                for (int i = 0; i < maxIndex; i++)
                {
                    // A failure on one column is reported and skipped, and that column stays in
                    // the table.
                    try
                    {
                        if (DataTableUtils.IsEmptyColumn(value.Columns[i], value.Rows) == true)
                        {
                            rm.Add(value.Columns[i]);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(DataTableUtils), System.Reflection.MethodBase.GetCurrentMethod());
                    }
                    // Pumps pending Windows Forms messages between columns, so UI event handlers
                    // can run while the table is half processed.
                    System.Windows.Forms.Application.DoEvents();
                }
                //remove left columns
                if (maxIndex < value.Columns.Count)
                {
                    for (int i = maxIndex; i < value.Columns.Count; i++)
                    {
                        rm.Add(value.Columns[i]);
                    }
                }

                value.BeginLoadData();
                foreach (DataColumn cn in rm)
                {
                    // Removal is by name, after every column to drop has been collected.
                    value.Columns.Remove(cn.ColumnName);
                }
                value.EndLoadData();

                value.AcceptChanges();
            }
            catch (Exception ex)
            {
                ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(DataTableUtils), System.Reflection.MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ScanRange"></param>
        private static void CompactRow(DataTable value, int ScanRange)
        {
            if (value == null)
            {
                return;
            }

            // Clone copies the schema only; kept rows are gathered there, then value is cleared
            // and refilled, so the caller's DataTable object is changed in place.
            DataTable clone = value.Clone();
            int MaxCount = PredictMaxRowCount(value, ScanRange);

            // The predicted bound can exceed the row count (doubling or scanRange), so it is
            // capped before indexing rows.
            if (MaxCount > value.Rows.Count)
            {
                MaxCount = value.Rows.Count;
            }
            try
            {
                clone.BeginLoadData();
                // Only rows below MaxCount are examined; any later rows are gone once value is
                // cleared.
                for (int i = 0; i < MaxCount; i++)
                {
                    try
                    {
                        if (DataTableUtils.IsEmptyRow(value.Rows[i], value.Columns) == false)
                        {
                            clone.ImportRow(value.Rows[i]);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(DataTableUtils), System.Reflection.MethodBase.GetCurrentMethod());
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
                clone.EndLoadData();

                // Clear runs only after all kept rows were gathered; if an exception occurs after
                // it, the catch reports it and value may be left empty or partly refilled.
                value.Clear();
                value.BeginLoadData();
                foreach (DataRow r in clone.Rows)
                {
                    value.ImportRow(r);
                }

                value.EndLoadData();
                value.AcceptChanges();
                clone.Dispose();
                clone = null;
            }
            catch (Exception ex)
            {
                ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(DataTableUtils), System.Reflection.MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        private static void SingleQuoteEleminate(DataTable value)
        {
            if (value == null)
            {
                return;
            }
            // Only one leading quote is removed per cell per call, e.g. "''abc" becomes "'abc".
            string sign = "'";

            try
            {
                int index = 0;
                foreach (DataColumn cn in value.Columns)
                {
                    string s = "";

                    foreach (DataRow r in value.Rows)
                    {
                        // Each non-null cell is read as text through ToString, so the check
                        // applies to any column type; a write-back that fails is reported and that
                        // cell is left unchanged.
                        if (r[cn] != System.DBNull.Value)
                        {
                            s = r[cn].ToString();
                            if (s.Length > 0)
                            {
                                if (s[0] == sign[0])
                                {
                                    try
                                    {
                                        r[cn] = s.Substring(1, s.Length - 1);
                                        // Each edit is committed at once, so the cell's row state
                                        // stays Unchanged.
                                        r.AcceptChanges();
                                    }
                                    catch (Exception ex)
                                    {
                                        ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(DataTableUtils), System.Reflection.MethodBase.GetCurrentMethod());
                                    }
                                }
                            }
                        }
                    }
                    System.Windows.Forms.Application.DoEvents();
                    index++;
                }
                value.AcceptChanges();
            }
            catch (Exception ex)
            {
                ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(DataTableUtils), System.Reflection.MethodBase.GetCurrentMethod());
            }
        }
        
        private static string GetColumnName(ColumnRenamerStyle columnStyle, int index)
        {
            // Alpalog gives "A" plus the plain index (3 gives "A3"); any other style gives "Field"
            // plus at least two digits (3 gives "Field03", 120 gives "Field120").
            if (columnStyle == ColumnRenamerStyle.Alpalog)
            {
                return "A" + index.ToString();
            }
            else
            {
                return "Field" + index.ToString("D2");
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fixedColumns"></param>
        private static void RenameColumn(DataTable value, string[] fixedColumns)
        {
            if (value == null)
            {
                return;
            }

            try
            {
                int index = 0;
                // A column takes the fixedColumns spelling of a name that matches, ignoring case
                // and surrounding spaces, either its current name or, failing that, any non-empty
                // cell value in that column.
                foreach (DataColumn cn in value.Columns)
                {
                    bool found = false;
                    string fName = "";
                    string columnName = "";
                    if (fixedColumns != null)
                    {
                        if (fixedColumns.Length > 0)
                        {
                            foreach (string s in fixedColumns)
                            {
                                columnName = cn.ColumnName;
                                if (columnName.Trim().ToLower() == s.Trim().ToLower())
                                {
                                    fName = s;
                                    found = true; break;
                                }
                            }
                            if (found == false)
                            {
                                // The row loop has no break of its own, so a later matching cell
                                // overwrites fName; the last matching cell in the column decides
                                // the name.
                                foreach (DataRow r in value.Rows)
                                {
                                    if (r[cn] != System.DBNull.Value)
                                    {
                                        columnName = r[cn].ToString();
                                        if (columnName.Length > 0)
                                        {
                                            foreach (string s in fixedColumns)
                                            {
                                                if (columnName.Trim().ToLower() == s.Trim().ToLower())
                                                {
                                                    fName = s;
                                                    found = true; break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Unmatched columns get a generated name from _columnStyle and their position,
                    // e.g. the fourth column becomes "A3" or "Field03"; if another column already
                    // has that name the assignment throws, the outer catch reports it and the
                    // remaining columns keep their names.
                    if (found == false)
                    {
                        cn.ColumnName =DataTableUtils.GetColumnName(_columnStyle, index);
                    }
                    else
                    {
                        // A matched name is applied only when no column carries it yet; otherwise
                        // the column keeps its current name unless the matched fixed name is
                        // empty.
                        if (value.Columns.Contains(fName) == false)
                        {
                            cn.ColumnName = fName;
                        }
                        else
                        {
                            if (fName.Length <= 0)
                            {
                                cn.ColumnName = DataTableUtils.GetColumnName(_columnStyle, index);
                            }
                        }
                    }
                    index++;
                    System.Windows.Forms.Application.DoEvents();
                }
                value.AcceptChanges();
            }
            catch (Exception ex)
            {
                ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(DataTableUtils), System.Reflection.MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// 检查Datarow是否为空行
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static bool IsEmptyRow(DataRow row)
        {
            // A null row, or one not attached to a table with columns, counts as empty.
            if (row == null)
            {
                return true;
            }
            if (row.Table == null || row.Table.Columns == null)
            {
                return true;
            }
            return DataTableUtils.IsEmptyRow(row, row.Table.Columns);
        }

        /// <summary>
        /// 检查Datarow是否为空行
        /// </summary>
        /// <param name="row"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        public static bool IsEmptyRow(DataRow row, DataColumnCollection columns)
        {
            if (row == null || columns == null)
            {
                return true;
            }
            foreach (DataColumn cn in columns)
            {
                // Empty means every listed column holds null or DBNull; an empty string or 0
                // counts as a value.
                if (row[cn.ColumnName] != null && row[cn.ColumnName] != System.DBNull.Value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查Datarow是否为空行
        /// </summary>
        /// <param name="row"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        public static bool IsEmptyRow(DataRow row, DataColumn[] columns)
        {
            // Same test over a chosen set of columns; an empty array yields true because no column
            // is checked.
            if (row == null || columns == null)
            {
                return true;
            }
            foreach (DataColumn cn in columns)
            {
                if (row[cn.ColumnName] != null && row[cn.ColumnName] != System.DBNull.Value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查Datarow是否为空行
        /// </summary>
        /// <param name="row"></param>
        /// <param name="columnNames"></param>
        /// <returns></returns>
        public static bool IsEmptyRow(DataRow row, string[] columnNames)
        {
            if (row == null || columnNames == null)
            {
                return true;
            }
            // An empty name list counts as empty; a name not in the row's table makes the indexer
            // throw instead of returning.
            if (columnNames.Length <= 0)
            {
                return true;
            }
            foreach (string s in columnNames)
            {
                if (row[s] != null && row[s] != System.DBNull.Value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查是否为空列
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public static bool IsEmptyColumn(DataColumn column)
        {
            if (column == null)
            {
                return true;
            }
            // A column not attached to a table counts as empty, the same way IsEmptyRow treats a
            // detached row.
            if (column.Table == null || column.Table.Rows == null)
            {
                return true;
            }
            return IsEmptyColumn(column, column.Table.Rows);
        }

        /// <summary>
        ///  检查是否为空列
        /// </summary>
        /// <param name="column"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        public static bool IsEmptyColumn(DataColumn column, DataRowCollection rows)
        {
            if (column == null || rows == null)
            {
                return true;
            }
            foreach (DataRow r in rows)
            {
                // A single row with any value other than null or DBNull makes the column
                // non-empty; a table with no rows counts as empty.
                if (r[column.ColumnName] != System.DBNull.Value && r[column.ColumnName] != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查是否为空列
        /// </summary>
        /// <param name="column"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        public static bool IsEmptyColumn(DataColumn column, DataRow[] rows)
        {
            // Same test over a chosen array of rows; an empty array yields true.
            if (column == null || rows == null)
            {
                return true;
            }

            foreach (DataRow r in rows)
            {
                if (r[column.ColumnName] != System.DBNull.Value && r[column.ColumnName] != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        public static bool IsEmptyColumn(string columnName, DataRowCollection rows)
        {
            // columnName is dereferenced before any null check, so a null name throws instead of
            // returning true; an unknown name throws from the row indexer.
            if (columnName.Length <= 0 || rows == null)
            {
                return true;
            }

            foreach (DataRow r in rows)
            {
                if (r[columnName] != System.DBNull.Value && r[columnName] != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        public static bool IsEmptyColumn(string columnName, DataRow[] rows)
        {
            // Same rules as the DataRowCollection overload: an empty name or null rows give true,
            // and a null name throws.
            if (columnName.Length <= 0 || rows == null)
            {
                return true;
            }

            foreach (DataRow r in rows)
            {
                if (r[columnName] != System.DBNull.Value && r[columnName] != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compact DataTable
        /// 去除表中的空列，空行
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ScanRange">表中的连续空行数</param>
        /// <param name="fixedColumns">固定字段</param>
        /// <returns>处理后的表</returns>
        public static DataTable Compact(DataTable value, int scanRange, string[] fixedColumns)
        {
            // Works on a copy made by CloneTable, so the caller's table is left unchanged; a null
            // input gives null.
            DataTable clone = DataTableUtils.CloneTable(value);
            if (clone == null)
            {
                return clone;
            }

            //rename column
            RenameColumn(clone, fixedColumns);
            //filter rows
            CompactRow(clone, scanRange);
            //filter columns
            CompactColumn(clone, scanRange);

            //ele '
            SingleQuoteEleminate(clone);
            // A second row pass on the column-reduced table; the renaming after it reassigns
            // generated names by each column's position after removal, e.g. a column moved from
            // index 5 to 2 becomes "Field02" or "A2".
            CompactRow(clone, scanRange);

            //rename column
            RenameColumn(clone, fixedColumns);

            return clone;
        }

        /// <summary>
        /// Compact DataTable
        /// 去除表中的空列，空行
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ScanRange">表中的连续空行数</param>
        /// <returns>处理后的表</returns>
        public static DataTable Compact(DataTable value, int scanRange)
        {
            // With no fixed names, RenameColumn finds no match, so every column ends up with a
            // generated name.
            return Compact(value, scanRange, null);
        }

        /// <summary>
        /// Compact DataTable
        /// 去除表中的空列，空行
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ScanRange">表中的连续空行数</param>
        /// <param name="rowOnly">=true:仅去掉无效行;=false-去掉无效行数和更名及单引号去除</param>
        /// <returns>处理后的表</returns>
        public static DataTable Compact(DataTable value, int scanRange, bool rowOnly)
        {
            // rowOnly false runs the full pipeline without fixed names; true only copies the table
            // and drops empty rows, keeping column names and cell text.
            if (rowOnly == false)
            {
                return Compact(value, scanRange, null);
            }
            else
            {
                DataTable clone = DataTableUtils.CloneTable(value);
                if (clone == null)
                {
                    return clone;
                }

                CompactRow(clone, scanRange);
                return clone;
            }
        }

        /// <summary>
        /// 克隆数据表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DataTable CloneTable(DataTable value)
        {
            DataTable clone = null;
            if (value == null)
            {
                return clone;
            }
            // Clone copies the schema only, so rows are imported one by one; ImportRow keeps each
            // row's values and state, and AcceptChanges then marks all of them unchanged.
            clone = value.Clone();
            // BeginLoadData suspends notifications, index upkeep and constraint checks while rows
            // are imported, and EndLoadData turns them back on.
            clone.BeginLoadData();
            foreach (DataRow r in value.Rows)
            {
                clone.ImportRow(r);
            }
            clone.EndLoadData();
            clone.AcceptChanges();
            return clone;
        }
    }
}
