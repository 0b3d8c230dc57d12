/*
 * Exposes OracleDirectConfig to the designer's type-converter machinery by giving the
 * CoreTypeConverter base the target type and a fixed list of its property names.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;

using SysLib.Design;

namespace SysLib.DataAccess.Design
{
    class OracleDirectConfigTypeConverter : CoreTypeConverter
    {
        protected override Type ObjectType
        { get { return typeof(OracleDirectConfig); } }

        /// <summary>
        /// Each name corresponds to a public property that OracleDirectConfig sets in its
        /// constructor. A new array is built on every read.
        /// </summary>
        protected override string[] Properties
        {
            get
            {
                return new string[] {
                                        "HostName",
                                        "ServiceName",
                                        "PortNumber",
                                        "Protocol",
                                        "TimeOut",
                                        "UserName",
                                        "Password",
                                        "ExtendConnectionString",
                                    };
            }
        }
    }

}
