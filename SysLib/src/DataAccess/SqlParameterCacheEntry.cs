using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace SysLib.DataAccess
{
    /// <summary>
    /// An  object that holds stored procedure parameter details.
    /// </summary>
    internal class SqlParameterCacheEntry
    {
        /// <summary>
        /// Holds a command's template parameters; GetParameters hands out clones, so callers never
        /// receive the template objects themselves.
        /// </summary>
        private ConnectionFactory _factory;
        private CommandType _commandType;
        private string _commandText;
        /// <summary>
        /// Empty, not null, until a return parameter name is assigned.
        /// </summary>
        private string _returnParameter = String.Empty;
        private List<DbParameter> _parameters;
        private bool _includeReturn;
        private bool _returnsRecordset;
        private bool _returnsValue;

        /// <summary>
        /// Creates an entry holding the command details and a copy of the supplied parameter list.
        /// </summary>
        public SqlParameterCacheEntry(ConnectionFactory factory, CommandType type, string commandText, DbParameter[] parameters, bool returnsRecordset, bool returnsValue)
        {
            // The factory is needed below to read the parameter prefix.
            if (factory == null)
                throw new ArgumentException("Factory cannot be null.");
            this._factory = factory;
            this._commandType = type;
            this._commandText = commandText;
            // Create a new parameter collection from the array supplied.
            this._parameters = new List<DbParameter>();
            this._includeReturn = false;
            this._returnsRecordset = returnsRecordset;
            this._returnsValue = returnsValue;
            foreach (DbParameter p in parameters)
            {
                // The list is new, but it holds the same DbParameter objects as the array, so
                // later changes to them reach the cache.
                this._parameters.Add(p);
                // Add a flag if this parameter returns a value.
                if ((p.Direction == ParameterDirection.ReturnValue) ||
                    ((p.Direction == ParameterDirection.Output) && (p.ParameterName.StartsWith(this._factory.GetParameterPrefix()))))
                {
                    this._includeReturn = true;
                }
            }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~SqlParameterCacheEntry()
        {
            if (this._parameters != null)
            {
                this._parameters.Clear();
            }
            this._parameters = null;
            this._factory = null;
        }

        /// <summary>
        /// Gets the <see cref="DbParameter"/> array associated with this <see cref="SqlParameterCacheEntry"/>.
        /// </summary>
        public DbParameter[] GetParameters() 
        {
            if (this._parameters == null) 
                return null;

            // Each caller gets clones to fill in; parameters that are not ICloneable are left out,
            // so the array can be shorter than the cached list.
            List<DbParameter> p = new List<DbParameter>(this._parameters.Count);

            foreach (DbParameter dbp in this._parameters)
            {
                if (dbp is ICloneable)
                {
                    DbParameter parm = (DbParameter)((ICloneable)dbp).Clone();
                    p.Add(parm);
                }
            }

            return p.ToArray();
        }

        /// <summary>
        /// Gets or sets the name of the parameter containing the value to be returned
        /// by a mapping-attributed return type.
        /// </summary>
        public string ReturnParameter
        {
            get { return this._returnParameter; }
            set { this._returnParameter = value; }
        }

        /// <summary>
        /// Gets the type of command that this <see cref="SqlParameterCacheEntry"/> object represents.
        /// </summary>
        public CommandType CommandType
        {
            get { return this._commandType; }
        }

        /// <summary>
        /// Gets the underlying SQL command that this <see cref="SqlParameterCacheEntry"/> object represents.
        /// </summary>
        public string CommandText
        {
            get { return this._commandText; }
        }

        /// <summary>
        /// <c>True</c> if this command will return a value; otherwise <c>false</c>.
        /// </summary>
        public bool IncludeReturnValue
        {
            get { return this._includeReturn; }
        }

        /// <summary>
        /// Returns the count of parameters used by this command.
        /// </summary>
        /// <remarks>
        /// Returns -1 if there are no parameters; excludes the return value, if any.
        /// </remarks>
        public int ParameterCount
        {
            get
            {
                // -1 means no parameters; one is subtracted for the return value, so four
                // parameters including it give 3, and a lone return parameter gives 0.
                if ((this._parameters == null) || (this._parameters.Count <= 0))
                    return -1;
                else
                    if (!this._includeReturn)
                        return this._parameters.Count;
                    else
                        return this._parameters.Count - 1;
            }
        }

        /// <summary>
        /// <c>True</c> if this command returns a recordset; otherwise <c>false</c>.
        /// </summary>
        public bool ReturnsRecordset
        {
            get { return this._returnsRecordset; }
        }

        /// <summary>
        /// <c>True</c> if this command returns a value; <c>false</c> if command returns void or <c>ref cursors</c>.
        /// </summary>
        public bool ReturnsValue
        {
            // Needs both the caller's flag and a return or output parameter found in the
            // constructor.
            get { return this._returnsValue & this._includeReturn; }
        }
    }
}
