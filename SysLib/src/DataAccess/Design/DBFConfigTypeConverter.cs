/*
 * Tells CoreTypeConverter that it serves DBFConfig and names its five handled properties in order.
 */
using System;
using SysLib.Design;

namespace SysLib.DataAccess.Design {
    internal class DBFConfigTypeConverter: SysLib.Design.CoreTypeConverter{
        protected override Type ObjectType{get{ return typeof ( DBFConfig);}}
        protected override string [] Properties{ get{ return new string[]{ "Directory","TimeOut","UserName","Password", "ExtendConnectionString" } ;}}
    }
}
