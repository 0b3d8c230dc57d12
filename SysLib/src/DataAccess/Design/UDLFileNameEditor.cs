/*
 * Design-time file name editor whose browse dialog, after the base setup runs, offers .udl files
 * first and an All Files choice as a fallback.
 */
using System.Data.OleDb;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace SysLib.DataAccess.Design
{
    public class UDLFileNameEditor : FileNameEditor
    {
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            base.InitializeDialog(openFileDialog);

            // Prepare Filter
            openFileDialog.Filter = "UDL Files (*.udl)|*.udl|All Files (*.*)|*.*";
        }
    }
}
