/*
 * Exposes a device-log command that forwards its JSON parameter unchanged to the
 * GetDeviceLogRemoter resource and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
	[AppController("/Remote")]
	public class GetDeviceLogRemoteController
	{
		[AppResource("GetDeviceLogRemoter")]
		public IGetDeviceLogRemoter DeviceRemoter;
		[AppUri("GetDeviceLog")]
		public void GetDeviceLog([AppParameter] JToken param)
		{
			DeviceRemoter.GetDeviceLog(param);
		}
	}
}
