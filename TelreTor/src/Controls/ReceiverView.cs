/*
 * Composite receiver screen that starts its four child bars and views together, then stops them in
 * the reverse order.
 */
using System;
using System.Windows.Forms;
using TelreTor.Controls;

namespace TelreTor.Controls
{
  public partial class ReceiverView : BaseBrokerControl
  {
    public ReceiverView()
    {
      InitializeComponent();
    }

    protected override void OnStart()
    {
      passwordBar.Start();
      groupBar.Start();
      realtimeView.Start();
      summaryBar.Start();            
    }

    /// <summary>
    /// Stops children in the reverse of OnStart's order, from the summary bar to the password bar.
    /// </summary>
    protected override void OnStop()
    {
      summaryBar.Stop();
      realtimeView.Stop();
      groupBar.Stop();
      passwordBar.Stop();
    }

    private void realtimeView_Load(object sender, EventArgs e)
    {

    }

    private void groupBar_Load(object sender, EventArgs e)
    {

    }
  }
}
