/*
 * Exposes a switch-host command that forwards its JSON parameter unchanged to the
 * SwitchHostRemoter resource and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
	[AppController("/Remote")]
	public class SwitchHostRemoteController
	{
		[AppResource("SwitchHostRemoter")]
		public ISwitchHostRemoter DeviceRemoter;
		[AppUri("SwitchHost")]
		public void SwitchHost([AppParameter]JToken param)
		{
			DeviceRemoter.SwitchHost(param);
		}
	}
}
