/*
 * Exposes a restart command that forwards its JSON parameter unchanged to the RebootDeviceRemoter
 * resource and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
	[AppController("/Remote")]
	public class RebootDeviceRemoteController
	{
		[AppResource("RebootDeviceRemoter")]
		public IRebootDeviceRemoter DeviceRemoter;
		[AppUri("RestartDevice")]
		public void RestartDevice([AppParameter]JToken param)
		{
			DeviceRemoter.RestartDevice(param);
		}
	}
}
