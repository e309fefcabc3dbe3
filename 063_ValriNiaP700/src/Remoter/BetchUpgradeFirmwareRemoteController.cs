/*
 * Exposes a batch firmware upgrade at the /Remote controller under the BetchUpgradeFirmware URI.
 * It hands the JSON parameter, unchanged, to the injected BetchUpgradeFirmwareRemoter resource.
 */
#region Using Directives


using ValriNia.Common.TATK;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

using Newtonsoft.Json.Linq;

#endregion

namespace ValriNia.P700.Remoter
{
	[AppController("/Remote")]
	public class BetchUpgradeFirmwareRemoteController
	{
		#region >>> Fields <<<

		[AppResource("BetchUpgradeFirmwareRemoter")]
		public IBetchUpgradeFirmwareRemoter DeviceRemoter;

		#endregion

		#region >>> Methods For GUI <<<

		[AppUri("BetchUpgradeFirmware")]
		public void BetchUpgradeFirmware([AppParameter]JToken param)
		{
			// No null check is made, so DeviceRemoter must have been injected before any call.
			DeviceRemoter.BetchUpgradeFirmware(param);
		}

		#endregion
	}
}
