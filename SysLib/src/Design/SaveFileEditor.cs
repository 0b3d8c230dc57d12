using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace SysLib.Design
{
	/// <summary>
	/// Property editor that picks a file name to save to; the save-dialog counterpart of
	/// FileNameEditor. Subclasses set the filter in InitializeDialog.
	/// </summary>
	public class SaveFileEditor : UITypeEditor
	{
		private SaveFileDialog _saveFileDialog;

		public SaveFileEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Sets up the dialog once, before it is first shown.
		/// </summary>
		protected virtual void InitializeDialog(SaveFileDialog saveFileDialog)
		{
			saveFileDialog.Filter = "All Files (*.*)|*.*";
			saveFileDialog.Title = "Save As";
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (_saveFileDialog == null)
			{
				_saveFileDialog = new SaveFileDialog();
				InitializeDialog(_saveFileDialog);
			}
			if (value is string)
				_saveFileDialog.FileName = (string)value;
			if (_saveFileDialog.ShowDialog() == DialogResult.OK)
				return _saveFileDialog.FileName;
			return value;
		}
	}
}
