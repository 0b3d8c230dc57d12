using System.Data;
using System.ComponentModel;

namespace SysLib.DataAccess
{
    /// <summary>
    /// An enhanced <see cref="System.Data.DataTable"/> object that holds a single row.
    /// </summary>
    /// <remarks>
    /// When a stored procedure returns both a single value, as well as a result set consisting of a single row,
    /// <see cref="SingleRow"/> allows you to strongly type the result set and avoid inferring missing data types of <c>NULL</c> in
    /// <see cref="DataTable"/>.
    /// </remarks>
    [DesignerCategory("Code")]
    public class SingleRow : DataTable
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SingleRow()
            : base()
        {

        }

        /// <summary>
        /// This constructor provides the ability to construct a SingleRow object when passing in the array of values to set into the <see cref="SingleRow"/> object.
        /// </summary>
        public SingleRow(params object[] values)
            : this()
        {
            // Values fill columns by position; an array longer than the column list throws.
            this.Rows.Add(values);
            // Marks the row Unchanged so GetChanges does not report it as an added row.
            this.AcceptChanges();
        }

        /// <summary>
        /// Gets or sets the <see cref="SingleRow"/> object as a <see cref="DataRow"/> object.
        /// </summary>
        public DataRow Row
        {
            get
            {
                // Null while the table is empty.
                if (this.Rows.Count > 0)
                    return this.Rows[0];
                return null;
            }
            // Copies only the values; the given row stays attached to its own table.
            set { this.SetValues(value.ItemArray); }
        }

        /// <summary>
        /// Clears the <see cref="SingleRow"/> object and sets the underlying <see cref="DataRow"/> values to the items in the <paramref name="values"/> array.
        /// </summary>
        public void SetValues(params object[] values)
        {
            // Clearing first keeps the table at a single row.
            this.Rows.Clear();
            this.Rows.Add(values);
            this.AcceptChanges();
        }
    }
}
