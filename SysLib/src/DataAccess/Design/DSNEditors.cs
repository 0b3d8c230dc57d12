/*
 * Supplies the drop-down lists that the property grid shows for DSNConfig's DriverName and
 * DSNName, plus a list editor for file DSNs. Each editor clears its list box and refills it from
 * DataSourceUtils every time it opens, so entries never pile up. DsnNameEditor reads the DSNType
 * of the object being edited to choose which DSN list to show.
 */
namespace SysLib.DataAccess.Design
{
	using System.Windows.Forms;
	using System.Data.Design;
	using SysLib.Design;
	using SysLib.Utils;

	/// <summary>Provides form-based UI for selecting a DSN type</summary>
	public class DsnDriverEditor : CustomDropDownPropertyEditor
	{
		protected override void SetEditorProps(object editingInstance, ListBox editor)
		{
			editor.Items.Clear();
			string[] allDrvers= DataSourceUtils.GetDrivers();
			foreach(string drvName in allDrvers)
			{
				editor.Items.Add(drvName);
			}
		}
	}
	/// <summary>
	/// Always lists file DSNs, whatever object is being edited.
	/// </summary>
	public class FileDsnNameEditor : CustomDropDownPropertyEditor
	{
		protected override void SetEditorProps(object editingInstance, ListBox editor)
		{
			editor.Items.Clear();
			string[] allDriverNames;
			allDriverNames=DataSourceUtils.GetFileDSNs();
			foreach(string driverName in allDriverNames){editor.Items.Add(driverName);}
		}
	}

	public class DsnNameEditor : CustomDropDownPropertyEditor
	{
		protected override void SetEditorProps(object editingInstance, ListBox editor)
		{
			editor.Items.Clear();
			// Any other edited object, and any DSNType outside the three handled here, leaves the
			// list empty.
			if(editingInstance is DSNConfig)
			{
				DSNConfig pro=(DSNConfig)editingInstance;
				if(pro.DSNType== DSNType.SystemDSN)
				{
					string[] allDriverNames;
					allDriverNames=DataSourceUtils.GetSystemDSNs();
					foreach(string driverName in allDriverNames){editor.Items.Add(driverName);}
				}
				else if(pro.DSNType== DSNType.UserDSN)
				{
					string[] allDriverNames;
					allDriverNames=DataSourceUtils.GetUserDSNs();
					foreach(string driverName in allDriverNames){editor.Items.Add(driverName);}
				}
				else if(pro.DSNType== DSNType.FileDSN)
				{
					string[] allDriverNames;
					allDriverNames=DataSourceUtils.GetFileDSNs();
					foreach(string driverName in allDriverNames){editor.Items.Add(driverName);}
				}
			}
		}
	}
}
