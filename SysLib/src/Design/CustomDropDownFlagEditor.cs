using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SysLib.Design
{
	/// <summary>
	/// Property editor for [Flags] enums: drops down one check box per named value, checked when
	/// the current value holds its bits; the result is the OR of the checked values.
	/// </summary>
	public class CustomDropDownFlagEditor : UITypeEditor
	{
		public CustomDropDownFlagEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || provider == null || value == null || !(value is Enum))
				return value;
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null)
				return value;

			Type enumType = value.GetType();
			ulong current = Convert.ToUInt64(value);
			CheckedListBox editor = new CheckedListBox();
			editor.BorderStyle = BorderStyle.None;
			editor.CheckOnClick = true;
			foreach (object item in Enum.GetValues(enumType))
			{
				ulong bits = Convert.ToUInt64(item);
				// A zero value has no bits to check, so it is not offered.
				if (bits == 0)
					continue;
				editor.Items.Add(item, (current & bits) == bits);
			}

			service.DropDownControl(editor);

			ulong result = 0;
			foreach (object item in editor.CheckedItems)
				result |= Convert.ToUInt64(item);
			editor.Dispose();
			return Enum.ToObject(enumType, result);
		}
	}
}
