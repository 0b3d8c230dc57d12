/*
 * Configures the design-time file name picker so its open dialog lists only files with the .dll
 * extension.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace SysLib.Design
{
    public class OpenDLLFileNameEditor : FileNameEditor
    {
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            base.InitializeDialog(openFileDialog);
            openFileDialog.Filter = "Dynamic Linked Library (*.dll)|*.dll";
        }
    }
}
