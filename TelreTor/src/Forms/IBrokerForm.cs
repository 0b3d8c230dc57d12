/*
 * Contract for forms that hold a DataBroker and are configured from a service manager.
 */
using System.Windows.Forms;

using TelreTor.Services;

using TelreTor.Controls;

namespace TelreTor.Forms
{
  public interface IBrokerForm
  {
    void Setup(IQAServiceManager manager, bool contextChanged);
    DataBroker Broker { get; set; }
  }
}
