using System.Windows.Forms;

namespace TelreTor.Forms
{
  /// <summary>
  /// Handler signature for menu command events that carry MenuCommandEventArgs.
  /// </summary>
  public delegate void MenuCommandEventHandler(object sender, MenuCommandEventArgs e);
}
