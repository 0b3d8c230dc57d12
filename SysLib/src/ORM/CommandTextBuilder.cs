using System;

namespace SysLib.ORM
{
    /// <summary>
    /// The <see cref="CommandTextBuilder "/> class is used to generate of sql scripts.
    /// </summary>
    internal class CommandTextBuilder
    {
        #region Public constants...
        /// <summary>
        /// Tab character.
        /// </summary>
        public const string TAB = "     ";
        #endregion

        #region Private fields...
        private PersistanceFactory _factory = null;
        #endregion

        #region Constructors...
        /// <summary>
		/// Initialize a new instance of <see cref="CommandTextBuilder"/>.
		/// </summary>
		private CommandTextBuilder()
        {
        }
        /// <summary>
		/// Initialize a new instance of <see cref="CommandTextBuilder"/> with input arguments.
		/// </summary>
		/// <param name="factory">The <see cref="PersistanceFactory"/> object to be set.</param>
        public CommandTextBuilder( PersistanceFactory factory )
            : this()
		{
            _factory = factory;
		}
		/// <summary>
		/// Destroy instance of <see cref="CommandTextBuilder"/>.
		/// </summary>
		~CommandTextBuilder()
		{
            _factory = null;
		}
		#endregion

        #region Protected properties...
        /// <summary>
        /// Gets the <see cref="PersistanceFactory"/> value.
        /// </summary>
        protected internal PersistanceFactory Factory
        {
            get { return _factory; }
        }
        #endregion

        #region Private methods...
        /// <summary>
		/// Gets the name of the full qualified table name.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns>The full qualified table name.</returns>
		private string FormatTableName(string tableName)
		{
			// Any missing link in the factory, manager, config, model or formatter chain falls
			// back to the raw table name, so statements still build without a configured
			// formatter.
			if (this.Factory == null ||
			   this.Factory.Manager == null ||
			   this.Factory.Manager.Config == null ||
			   this.Factory.Manager.Config.Model == null ||
			   this.Factory.Manager.Config.Model.Formatter == null)
			{
				return tableName;
			}
			return this.Factory.Manager.Config.Model.Formatter.FormatTableName(tableName);
		}

        /// <summary>
		/// Gets the name of the full qualified column name.
		/// </summary>
		/// <param name="columnName">Name of the column.</param>
		/// <returns>The full qualified column name.</returns>
		private string FormatColumnName(string columnName)
		{

            return columnName;
		}

        /// <summary>
		/// Gets the parameter name.
		/// </summary>
		/// <param name="name">Name of the parameter.</param>
		/// <returns>The full qualified parameter name.</returns>
		private string FormatParameterName(string name)
		{
			// Placeholder syntax comes from the factory, so every generated parameter matches the
			// provider in use; the parameter is named after the column, which lets one set of
			// column-named values bind to INSERT, UPDATE and WHERE alike.
			return _factory.FormatParameterName(name);
		}
        #endregion

        #region Select, insert, update, delete...
        /// <summary>
        /// Build the select clause.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columns">Names of the columns to select.</param>
        /// <returns>The select clause.</returns>
        public string BuildSelect(string tableName, params string[] columns)
        {
            var statement = string.Empty;
            statement += @"SELECT " + Environment.NewLine;
            if (columns != null && columns.Length > 0)
            {
                int columnIndex = 0;
                foreach (var columnName in columns)
                {
                    FormatColumnName(columnName);
                    statement += TAB + columnName;

                    // A comma follows every column but the last; for three columns, indexes 0 and
                    // 1 get ", " and index 2 gets none.
                    if (columnIndex < columns.Length - 1)
                    {
                        statement += ", ";
                    }
                    statement += Environment.NewLine;

                    columnIndex += 1;
                }
            }
            else
            {
                // With no columns given, all columns are selected.
                statement += @"* " + Environment.NewLine;
            }

            // The FROM part is added only for a non-empty table name, so an empty name returns
            // just the select list.
            if (tableName != string.Empty)
            {
                string tableNameFormatted = FormatTableName(tableName);
                statement += @"  FROM " + Environment.NewLine;
                statement += TAB + tableNameFormatted + " " + Environment.NewLine;
            }

            return statement;
        }

        /// <summary>
        /// Build the insert statement.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columns">Names of the columns to insert.</param>
        /// <returns>The insert statement.</returns>
        public string BuildInsert(string tableName, params string[] columns)
        {
            var fields = string.Empty;

            // An empty table name or no columns yields an empty string rather than a partial
            // INSERT, so callers can test the result for emptiness.
            if (tableName != string.Empty && columns != null && columns.Length > 0)
            {
                string tableNameFormatted = FormatTableName(tableName);
                var intoClause = "INTO " + tableNameFormatted + "(" + Environment.NewLine;
                var valuesClause = "VALUES (" + Environment.NewLine;

                int columnIndex = 0;
                foreach (var columnName in columns)
                {
                    var columnNameFormatted = FormatColumnName(columnName);
                    intoClause += TAB + columnNameFormatted;
                    valuesClause += TAB + FormatParameterName(columnNameFormatted);
                    // The column list and the VALUES list get separators at the same positions,
                    // keeping the Nth column paired with the Nth placeholder.
                    if (columnIndex < columns.Length - 1)
                    {
                        intoClause += ", ";
                        valuesClause += ", ";
                    }
                    intoClause += Environment.NewLine;
                    valuesClause += Environment.NewLine;

                    columnIndex += 1;
                }

                // The pieces are joined as INSERT INTO table( columns ) VALUES ( placeholders ),
                // each list closed by its own parenthesis.
                fields += @"INSERT ";
                fields += intoClause;
                fields += ") " + Environment.NewLine;
                fields += valuesClause;
                fields += ") " + Environment.NewLine;
            }

            return fields;
        }

        /// <summary>
        /// Build the update statement without where clause.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columns">Names of the columns to update.</param>
        /// <returns>The update statement.</returns>
        public string BuildUpdate(string tableName, params string[] columns)
        {
            string clause = string.Empty;

            // As with INSERT, an empty table name or no columns returns an empty string instead of
            // an UPDATE with no SET list.
            if (tableName != string.Empty && columns != null && columns.Length > 0)
            {
                int columnIndex = 0;
                string tableNameFormatted = FormatTableName(tableName);
                clause += @"UPDATE " + tableNameFormatted + Environment.NewLine;
                clause += @"      SET " + Environment.NewLine;

                foreach (var columnName in columns)
                {
                    var columnNameFormatted = FormatColumnName(columnName);
                    // Each assignment reads "column = placeholder", using the column name as the
                    // parameter name.
                    clause += TAB + string.Format("{0} = {1}", columnNameFormatted, FormatParameterName(columnNameFormatted));
                    if (columnIndex < columns.Length - 1)
                    {
                        clause += ", ";
                    }
                    clause += Environment.NewLine;
                    columnIndex += 1;
                }
            }

            return clause;
        }

        /// <summary>
        /// Build the delete statement without where clause.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>The delete statement.</returns>
        public string BuildDelete(string tableName)
        {
            string clause = string.Empty;
            // No table-name check is made here, so an empty name still produces the DELETE FROM
            // text.
            string tableNameFormatted = FormatTableName(tableName);
            clause += @"DELETE FROM " + tableNameFormatted + Environment.NewLine;
            return clause;
        }
        #endregion

        /// <summary>
        /// Builds equality conditions joined by AND, one per line, with a leading space so the text
        /// can be appended straight after a statement.
        /// </summary>
        public string BuildWhereClause(params string[] columns)
        {
            string whereClause = string.Empty;

            // No columns gives an empty string, which leaves the statement it is appended to
            // without a filter.
            if (columns != null && columns.Length > 0)
            {
                int count = 0;

                whereClause += " WHERE ";

                foreach (string columnName in columns)
                {
                    var columnNameFormatted = FormatColumnName(columnName);

                    // Only conditions after the first are prefixed with AND; for columns A and B
                    // the result is " WHERE A = p1" then "   AND B = p2".
                    if (count > 0)
                    {
                        whereClause += "   AND ";
                    }

                    // Each condition binds to a parameter named after its column, so a column used
                    // both in SET and WHERE maps to the same placeholder name.
                    whereClause += string.Format("{0} = {1}", columnNameFormatted, FormatParameterName(columnNameFormatted));

                    whereClause += Environment.NewLine;

                    count = count + 1;
                }
            }

            return whereClause;
        }
    }
}
