/*
 * Exposes a single-device firmware upgrade at the /Remote controller under the UpgradeFirmware
 * URI. It passes the JSON parameter, unchanged, to the injected UpgradeFirmwareRemoter resource.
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
	public class UpgradeFirmwareRemoteController
	{
		#region >>> Fields <<<

		[AppResource("UpgradeFirmwareRemoter")]
		public IUpgradeFirmwareRemoter DeviceRemoter;

		#endregion

		#region >>> Methods For GUI <<<

		[AppUri("UpgradeFirmware")]
		public void UpgradeFirmware([AppParameter]JToken param)
		{
			// DeviceRemoter is not null-checked, so it must be injected before this runs.
			DeviceRemoter.UpgradeFirmware(param);
		}

		#endregion
	}
}
