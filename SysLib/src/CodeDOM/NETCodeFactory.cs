using System;
using System.ComponentModel;

namespace SysLib.CodeDOM
{
	/// <summary>
	/// The root NETCodeDOM saves and loads as XML: the list of code projects.
	/// </summary>
	[Serializable()]
	public class NETCodeFactory : BaseDOM
	{
		private NETCodeProjectCollection _projects = new NETCodeProjectCollection();

		public NETCodeFactory()
		{
		}

		~NETCodeFactory()
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Projects")]
		[Description("Access Project Collection")]
		public NETCodeProjectCollection Projects{
			get{
				return _projects;
			}
		}
	}
}
