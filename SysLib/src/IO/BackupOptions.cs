/*
 * Holds serializable backup settings: an XML-attribute flag for automatic backup, and a flag, true
 * by default, for removing the backup after success.
 */
using System;
using SysLib.Xml;
using System.Xml.Serialization;

namespace SysLib.IO
{
	[Serializable]
	public sealed class BackupOptions
	{
		private bool _auto;
		private bool _removedIfSuccess = true;

		public BackupOptions()
		{}

		[XmlAttribute]
		public bool Auto
		{
			get{ return _auto; }
			set{ _auto = value; }
		}

		public bool RemoveIfSuccess
		{
			get{ return _removedIfSuccess; }
			set{ _removedIfSuccess = value; }
		}
	}
}
