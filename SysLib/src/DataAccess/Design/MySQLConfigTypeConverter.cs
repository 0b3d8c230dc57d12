/*
 * Tells the shared converter base that it handles MySQLConfig and which of that type's property
 * names to list, in a fixed order covering the connection settings.
 */
using System;
using SysLib.Design;

namespace SysLib.DataAccess.Design
{
    /// <summary>
    /// 
    /// </summary>
    internal class MySQLConfigTypeConverter : CoreTypeConverter
    {
        /// <summary>
        /// 
        /// </summary>
        protected override Type ObjectType
        {
            get
            {
                return typeof(MySQLConfig);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        protected override string[] Properties
        {
            get
            {
                // Each string is spelled exactly as a property of MySQLConfig or of its base class
                // (TimeOut, UserName, Password and ExtendConnectionString come through the base),
                // so a property rename there needs the same rename here.
                return new string[] {
                    "ServerName",
					"DatabaseName",
					"PortNumber",
					"Option",
					"OdbcVersion",
					"TimeOut",
					"UserName",
					"Password",
					"ExtendConnectionString"
                };
            }
        }
   }
}
