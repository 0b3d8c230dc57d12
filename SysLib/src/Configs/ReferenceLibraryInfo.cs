/*
 * Describes one reference library for XML serialization and property-grid editing: a file name, a
 * library type and a load mode. Whenever the type or the mode changes through its setter,
 * CheckLoadMode runs and forces the mode to Share for Win32 libraries, so a Win32 entry cannot
 * keep another mode set through these properties.
 */
using System;
using System.ComponentModel;
using SysLib.Design;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace SysLib.Configs
{
	/// <summary>
	/// Determine a reference library.
	/// </summary>
	[Serializable]
	public class ReferenceLibraryInfo
	{
		private LibraryType _libType;
		private LibraryMode _libMode;
		private string _libraryFileName = string.Empty;

		public ReferenceLibraryInfo()
		{ 
		}

		/// <summary>
		/// Called by both setters and, for every entry in its list, by ServiceConfig.CheckLoadMode;
		/// non-Win32 types keep whatever mode was set.
		/// </summary>
		internal void CheckLoadMode()
		{
			if (_libType == LibraryType.Win32)
			{
				_libMode = LibraryMode.Share;
			}
		}

		[Category("Library")]
		[XmlAttribute]
		[Editor(typeof(OpenDLLFileNameEditor), typeof(UITypeEditor))]
		[Description("Gets or sets Library File Name. Path is relative to Application path.")]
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

		[XmlAttribute]
		[Category("Library")]
		[Description("Gets or sets Library Type.")]
		public LibraryType LibraryType
		{
			get
			{
				return _libType;
			}
			set
			{
				if (_libType != value)
				{
					_libType = value;
					CheckLoadMode();
				}
			}
		}

		[XmlAttribute]
		[Category("Library")]
		[Description("Gets or sets Library Load Mode.")]
		public LibraryMode LibraryMode
		{
			get
			{
				return _libMode;
			}
			set
			{
				if (_libMode != value)
				{
					_libMode = value;
					// Setting LibraryMode on a Win32 entry stores the new value and then
					// immediately replaces it with Share.
					CheckLoadMode();
				}
			}
		}
	}
}
