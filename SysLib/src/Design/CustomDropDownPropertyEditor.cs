using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SysLib.Design
{
	/// <summary>
	/// Property editor that drops down a list of names to pick from. Subclasses fill the list in
	/// SetEditorProps from the instance being edited; a click on an item takes it and closes the
	/// list, closing it otherwise keeps the old value.
	/// </summary>
	public abstract class CustomDropDownPropertyEditor : UITypeEditor
	{
		private IWindowsFormsEditorService _service;

		protected CustomDropDownPropertyEditor()
		{
		}

		/// <summary>
		/// Fills the list shown for editingInstance.
		/// </summary>
		protected abstract void SetEditorProps(object editingInstance, ListBox editor);

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || provider == null)
				return value;
			_service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_service == null)
				return value;

			ListBox editor = new ListBox();
			editor.BorderStyle = BorderStyle.None;
			editor.Click += new EventHandler(editor_Click);
			SetEditorProps(context.Instance, editor);
			if (value != null)
				editor.SelectedIndex = editor.Items.IndexOf(value.ToString());

			object oldSelection = editor.SelectedItem;
			_service.DropDownControl(editor);
			object selected = editor.SelectedItem;
			editor.Dispose();
			_service = null;

			if (selected == null || selected == oldSelection)
				return value;
			return selected.ToString();
		}

		private void editor_Click(object sender, EventArgs e)
		{
			if (_service != null)
				_service.CloseDropDown();
		}
	}
}
