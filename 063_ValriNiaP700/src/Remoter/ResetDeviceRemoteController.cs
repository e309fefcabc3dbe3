/*
 * Exposes a reset command that forwards its JSON parameter unchanged to the ResetDeviceRemoter
 * resource and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
	[AppController("/Remote")]
	public class ResetDeviceRemoteController
	{
		[AppResource("ResetDeviceRemoter")]
		public IResetDeviceRemoter DeviceRemoter;
		[AppUri("ResetDevice")]
		public void ResetDevice([AppParameter]JToken param)
		{
			DeviceRemoter.ResetDevice(param);
		}
	}
}
