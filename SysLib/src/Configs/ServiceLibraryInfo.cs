/*
 * Plain holder for a service's name and library file name, serialized as XML attributes and
 * editable in a property grid. Both fields start as empty strings rather than null, and the
 * setters store any value unchanged, including null.
 */
using System;
using System.ComponentModel;
using SysLib.Design;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace SysLib.Configs
{
	/// <summary>
	/// Determine a service's library info.
	/// </summary>
	[Serializable]
	public class ServiceLibraryInfo
	{
		private string _serviceName = string.Empty;
		private string _libraryFileName = string.Empty;

		public ServiceLibraryInfo()
		{ }

		~ServiceLibraryInfo()
		{ }

		[XmlAttribute]
		[Category("Library")]
		[Description("Gets or sets Service Name.")]
		public string ServiceName
		{
			get
			{
				return _serviceName;
			}
			set
			{
				_serviceName = value;
			}
		}

		[Category("Library")]
		[XmlAttribute]
		[Editor(typeof(OpenDLLFileNameEditor), typeof(UITypeEditor))]
		[Description("Gets or sets Library File Name.For managed reference assemblies path is relative to Application path. For win32 libraries no path requied if dll in System path or in same directory as application.")]
		public string LibraryFileName
		{
			get
			{
				return _libraryFileName;
			}
			set
			{
				_libraryFileName = value;
			}
		}
	}
}
