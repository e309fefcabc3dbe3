/*
 * Forwards slave device refresh updates unchanged to the injected device service; the URI string
 * is spelled UpdateDevcie, matching the service method it calls.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Refresh/ProfiNet/Slave")]
	public class ProfiNetSlaveDeviceRefreshController {
		[AppResource("ProfiNetSlaveDeviceRefreshService")]
		public IProfiNetSlaveDeviceRefreshService DeviceService;

		[AppUri("UpdateDevcie")]
		public void UpdateDevcie ([AppParameter]JToken param) {
			DeviceService.UpdateDevcie(param);
		}
	}
}
