/*
 * Holds a service's configuration: one ServiceLibraryInfo carrying the service name and library
 * file name, plus a list of reference libraries. ServiceName and LibraryFileName are XmlIgnore
 * pass-throughs to Info, so in XML those values are written only once, inside the serialized Info
 * element. Every accessor recreates the inner info when it is null, so callers never get a null
 * Info. CheckLoadMode re-applies the Win32 share rule to every reference in the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using SysLib.Design;
using System.Xml.Serialization;

namespace SysLib.Configs
{
	/// <summary>
	/// Determine a service's configuration file info.
	/// </summary>
	[Serializable]
	public class ServiceConfig
	{
		private ServiceLibraryInfo _libraryInfo = new ServiceLibraryInfo();
		/// <summary>
		/// References exposes only a getter, so this single list instance is filled in place rather
		/// than replaced.
		/// </summary>
		private List<ReferenceLibraryInfo> _referenceLibraries = new List<ReferenceLibraryInfo>();

		public ServiceConfig()
		{
		}

		~ServiceConfig()
		{
		}

		internal void CheckLoadMode()
		{
			foreach (ReferenceLibraryInfo rli in _referenceLibraries)
			{
				rli.CheckLoadMode();
			}
		}

		[XmlIgnore]
		[Category("Library")]
		[Description("Gets or sets Service Name.")]
		public string ServiceName
		{
			get
			{
				// The null check covers an Info that was cleared by means other than its setter,
				// since the setter itself never stores null.
				if (_libraryInfo == null)
				{
					_libraryInfo = new ServiceLibraryInfo();
				}
				return _libraryInfo.ServiceName;
			}
			set
			{
				if (_libraryInfo == null)
				{
					_libraryInfo = new ServiceLibraryInfo();
				}
				_libraryInfo.ServiceName = value;
			}
		}

		[XmlIgnore]
		[Category("Library")]
		[Editor(typeof(OpenDLLFileNameEditor), typeof(UITypeEditor))]
		[Description("Gets or sets Library File Name. Path is relative to Application path.")]
		public string LibraryFileName
		{
			get
			{
				if (_libraryInfo == null)
				{
					_libraryInfo = new ServiceLibraryInfo();
				}
				return _libraryInfo.LibraryFileName;
			}
			set
			{
				if (_libraryInfo == null)
				{
					_libraryInfo = new ServiceLibraryInfo();
				}
				_libraryInfo.LibraryFileName = value;
			}
		}

		[Category("Library")]
		[Description("Gets or sets Library Info instance.")]
		[Browsable(false)]
		public ServiceLibraryInfo Info
		{
			get
			{
				if (_libraryInfo == null)
				{
					_libraryInfo = new ServiceLibraryInfo();
				}
				return _libraryInfo;
			}
			set
			{
				// A null assignment is replaced by a fresh empty info, keeping the getter and both
				// pass-through properties free of null.
				_libraryInfo = value;
				if (_libraryInfo == null)
				{
					_libraryInfo = new ServiceLibraryInfo();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Library")]
		[Description("Gets list of managed reference assemblies or win32 libraries. For managed reference assemblies path is relative to Application path. For win32 libraries no path requied if dll in System path or in same directory as application.")]
		public List<ReferenceLibraryInfo> References
		{
			get
			{
				return _referenceLibraries;
			}
		}
	}
}
