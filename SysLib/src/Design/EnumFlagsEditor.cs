/*
 * Exposes CustomDropDownFlagEditor under this name for flag-enum properties and adds only a public
 * parameterless constructor.
 */
using System.Data.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SysLib.Design
{
	/// <summary>用于枚举(按位)类型的属性的编辑处理</summary>
	public class EnumFlagsEditor : SysLib.Design.CustomDropDownFlagEditor
	{
		public EnumFlagsEditor()
		{

		}
	}

}
