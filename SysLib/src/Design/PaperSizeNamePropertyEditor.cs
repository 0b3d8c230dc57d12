/*
 * Fills the drop-down list box used to edit PrinterManager.PaperSize with the paper size names of
 * whichever printer the edited object names in its PrinterName property.
 */
namespace SysLib.Design
{
	using System.Data;
	using System.Reflection;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	
	using SysLib.Hardwares ;

	/// <summary>
	/// Summary description for PaperSizeNamePropertyEditor.
	/// </summary>
	internal class PaperSizeNamePropertyEditor : CustomDropDownPropertyEditor
	{
		/// <summary>
		/// Class Constructor
		/// </summary>
		public PaperSizeNamePropertyEditor() : base() {}

		protected override void SetEditorProps( object editingInstance, ListBox editor )
		{
			editor.Items.Clear();

			// PrinterName is found by reflection, so any edited type with that property works;
			// with no such property, or a null or empty name, the list stays empty.
			PropertyInfo pInfo = editingInstance.GetType().GetProperty("PrinterName");
			string		 printerName = "" ;
			if( pInfo != null )
			{
				object printerNameObj = pInfo.GetValue( editingInstance, new object[]{} ) ;
				if( printerNameObj != null )
					printerName = (string)printerNameObj ;
			}

			if( printerName.Length > 0 ) editor.Items.AddRange( SystemPrinters.GetPaperSizeNames( printerName ) );
		}
	}
}
