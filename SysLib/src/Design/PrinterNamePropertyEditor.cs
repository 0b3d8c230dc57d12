/*
 * Fills the drop-down list box used to edit PrinterManager.PrinterName with the SystemPrinters
 * printer names; unlike the paper size and source editors, it reads nothing from the edited
 * object.
 */
namespace SysLib.Design
{
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	
	using SysLib.Hardwares ;
	using SysLib.Components ;

	/// <summary>
	/// Summary description for PrinterNamePropertyEditor.
	/// </summary>
	internal class PrinterNamePropertyEditor : CustomDropDownPropertyEditor
	{
		/// <summary>
		/// Class Constructor
		/// </summary>
		public PrinterNamePropertyEditor() : base() {}

		protected override void SetEditorProps( object editingInstance, ListBox editor )
		{
			editor.Items.Clear();
			editor.Items.AddRange( SystemPrinters.PrinterNames );
		}
	}
}
