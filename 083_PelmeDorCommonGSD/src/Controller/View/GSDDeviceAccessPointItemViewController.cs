/*
 * Serves GetDeviceList under "/View/GSD"; the call takes no parameter and returns the injected
 * view service's JArray as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.GSD.Service;
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Controller.View
{
  [AppController("/View/GSD")]
  public class GSDDeviceAccessPointItemViewController
  {
    [AppResource("GSDDeviceAccessPointItemViewService")]
    public IGSDDeviceAccessPointItemViewService DeviceService;
    [AppUri("GetDeviceList")]
    public JArray GetDeviceList()
    {
      return this.DeviceService.GetDeviceList();
    }
  }
}
