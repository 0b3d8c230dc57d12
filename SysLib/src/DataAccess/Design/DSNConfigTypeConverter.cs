/*
 * Gives the shared CoreTypeConverter the DSNConfig type and the names of its seven settings,
 * listed in the same order as the parameters of DSNConfig's seven-argument constructor.
 */
using System;

namespace SysLib.DataAccess.Design
{
	internal class DSNConfigTypeConverter : SysLib.Design.CoreTypeConverter
	{
		protected override Type ObjectType{get{return typeof(SysLib.DataAccess.DSNConfig);}}
		protected override string[] Properties
		{
			get
			{
				return new string[]{
					"DSNType",
					"DriverName",
					"DSNName",
					"TimeOut",
					"UserName",
					"Password",
					"ExtendConnectionString",
				};
			}
		}
	}
}
