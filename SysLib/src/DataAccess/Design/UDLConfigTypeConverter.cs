using System;
using SysLib.Design;

namespace SysLib.DataAccess.Design {
    internal class UDLConfigTypeConverter: SysLib.Design.CoreTypeConverter{
        protected override Type ObjectType{get{ return typeof ( UDLConfig);}}
        protected override string [] Properties{ get{ return new string[]{ "FileName","TimeOut","UserName","Password", "ExtendConnectionString" } ;}}
    }
}
