using System;

using SysLib.Design;

namespace SysLib.DataAccess.Design
{
    /// <summary>
    /// หน้าที่  Class สำหรับแปลงชนิดของ จาก UI ไป ConnectionConfig
    /// </summary>
    class InfomixConfigTypeConverter : CoreTypeConverter
    {
        #region Class's Properties

        /// <summary>
        /// type ของ class จะถูก convert 
        /// </summary>
        protected override Type ObjectType
        {
            // The designer converter works on InfomixConfig; the names listed below must match its
            // property names exactly.
            get { return typeof(InfomixConfig); }
        }

        /// <summary>
        /// รายการ properties ของ class จะถูก convert
        /// </summary>
        protected override string[] Properties
        {
            get
            {
                // Only these properties are handled by the converter, so a new connection property
                // must be added here too.
                return new string[]
                {
                    "DriverName"
                    , "InformixServerName"
                    , "HostName"
                    , "Protocol"
                    , "ServiceName"
                    , "DatabaseName"    
                    , "Option"
                    , "TimeOut"       
                    , "UserName"      
                    , "Password"      
                    , "ExtendConnectionString"

                };
            }
        }
        #endregion Class's Properties

    }
}
