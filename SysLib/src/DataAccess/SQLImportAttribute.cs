/*
 * Marks a method, at most once, with the SQL command it stands for: a command type and its text,
 * both fixed at construction and exposed read-only.
 */
using System;
using System.Data;

namespace SysLib.DataAccess
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class SqlImportAttribute : System.Attribute
    {
        private CommandType _type;
        private string _commandText;

        /// <summary>
        /// A bare name is taken as a stored procedure; the other constructor accepts any
        /// CommandType.
        /// </summary>
        public SqlImportAttribute(string storedProcedureName)
        {
            _type = CommandType.StoredProcedure;
            _commandText = storedProcedureName;
        }

        public SqlImportAttribute(CommandType Type, string commandText)
        {
            _type = Type;
            _commandText = commandText;
        }

        public CommandType Type
        {
            get { return _type; }
        }

        public string CommandText
        {
            get { return _commandText; }
        }
    }

}
