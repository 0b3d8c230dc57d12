using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SysLib.DataAccess.Design
{
	/// <summary>
	/// Sql Script 파일을 지정할 수 있도록 처리해 준다.
	/// </summary>
	public class SqlScriptFileNameEditor : FileNameEditor
	{
		//// 버튼을 누르면 작동하도록 되어 있다.
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			base.InitializeDialog(openFileDialog);
			// The first filter, .sql and .txt, is selected by default. The base setup runs first
			// so this filter replaces the one it sets.
			openFileDialog.Filter = "Sql Script Files (*.sql, *.txt)|*.sql;*.txt|All Files (*.*)|*.*";
		}
	}
}
