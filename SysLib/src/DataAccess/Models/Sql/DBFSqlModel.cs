using System;

namespace SysLib.DataAccess.Models.Sql
{
    /// <summary>
    /// Script model of dBASE (.dbf) directories read through Jet; it writes SQL as the OLE DB
    /// model does.
    /// </summary>
    public class DBFSqlModel : OleDbSqlModel
    {
        public DBFSqlModel(ConnectionConfig config) : base(config)
        {
        }
    }
}
