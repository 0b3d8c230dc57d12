/*
 * Holds a single serializable flag, written as an XML attribute, that turns automatic rolling on
 * or off.
 */
using System;
using SysLib.Xml;
using System.Xml.Serialization;

namespace SysLib.IO
{
	[Serializable]
	public sealed class RollingOptions
	{
		private bool _auto;

		public RollingOptions()
		{}

		[XmlAttribute]
		public bool Auto
		{
			get{ return _auto; }
			set{ _auto = value; }
		}
	}
}
