/*
 * Exposes a device-activation command that forwards its JSON parameter unchanged to the
 * DeviceActivationRemoter resource and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;


namespace ValriNia.P700.Remoter
{
	[AppController("/Remote")]
	public class DeviceActivationRemoteController
	{
		[AppResource("DeviceActivationRemoter")]
		public IDeviceActivationRemoter DeviceRemote;
		[AppUri("ActiveDevice")]
		public void ActiveDevice([AppParameter]JToken param)
		{
			DeviceRemote.ActiveDevice(param);
		}
	}
}
