using System;
using SysLib.Networks;

namespace SysLib.WMI
{
	/// <summary>
	/// One shared resource of a machine, as the WMI class Win32_Share describes it.
	/// </summary>
	public class Win32_Share
	{
		private string _name = string.Empty;
		private string _path = string.Empty;
		private string _description = string.Empty;
		private ShareType _type;

		public Win32_Share()
		{
		}

		/// <summary>
		/// Share name, e.g. "C$".
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Local path of the shared resource.
		/// </summary>
		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Kind of resource; administrative shares carry the Special bit.
		/// </summary>
		public ShareType Type
		{
			get { return _type; }
			set { _type = value; }
		}
	}
}
