/*
 * Contract for controls that start, stop and refresh against a DataBroker.
 */
using System.Windows.Forms;
using TelreTor.Services;

namespace TelreTor.Controls
{
  public interface IBrokerControl
  {
    void Start();
    void Stop();
    void RefreshScreen();
    DataBroker Broker { get; }
  }
}
