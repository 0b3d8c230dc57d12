using System.Windows.Forms;

namespace TelreTor.Forms
{
  /// <summary>
  /// Handler signature for menu command events that carry MenuCommandEventArgs.
  /// </summary>
  public delegate void MenuCommandEventHandler(object sender, MenuCommandEventArgs e);

  /// <summary>
  /// Carries the command that was clicked.
  /// </summary>
  public class MenuCommandEventArgs : System.EventArgs
  {
    private MenuCommand _command;

    public MenuCommand Command
    {
      get { return _command; }
      set { _command = value; }
    }
  }
}
