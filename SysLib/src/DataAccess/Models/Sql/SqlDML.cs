using System;

namespace SysLib.DataAccess.Models.Sql
{
    /// <summary>
    /// SqlDMLInsert
    /// </summary>
    [Serializable]
    public class SqlDMLInsert : SqlDMLDef
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SqlDMLInsert()
            : base()
        {

        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~SqlDMLInsert()
        {
        }
    }

    /// <summary>
    /// SqlDMLUpdate
    /// </summary>
    [Serializable]
    public class SqlDMLUpdate : SqlDMLDef
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SqlDMLUpdate()
            : base()
        {

        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~SqlDMLUpdate()
        {
        }
    }

    /// <summary>
    /// SqlDMLDelete
    /// </summary>
    [Serializable]
    public class SqlDMLDelete : SqlDMLDef
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SqlDMLDelete()
            : base()
        {

        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~SqlDMLDelete()
        {
        }
    }

}
