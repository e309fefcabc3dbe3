/*
 * Exposes one remote command as a controller method that passes its JSON parameter unchanged to
 * the BlinkDeviceRemoter resource and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
	[AppController("/Remote")]
	public class BlinkDeviceRemoteController
	{
		[AppResource("BlinkDeviceRemoter")]
		public IBlinkDeviceRemoter DeviceRemoter;
		[AppUri("BlinkDevice")]
		public void BlinkDevice([AppParameter] JToken param)
		{
			DeviceRemoter.BlinkDevice(param);
		}
	}
}
