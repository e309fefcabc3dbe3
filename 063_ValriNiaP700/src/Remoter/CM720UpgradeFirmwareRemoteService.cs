/*
 * Two controllers share the /Remote/CM720 path: one forwards a batch firmware-upgrade request and
 * the other a single firmware upgrade. Each passes the JSON parameter untouched to its own remoter
 * and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
	//---------------------------------------------------------------------------
	//CM720批量下载固件
	//--------------------------------------------------------------------------
	#region 批量升级固件到CM720

	[AppController("/Remote/CM720")]
	public class CM720BetchUpgradeFirmwareRemoteController
	{
		/// <summary>
		/// Only the AppResource name ties this field to an implementation; nothing in the class
		/// assigns it, so it is null until set from outside, and the forwarding call would then
		/// throw.
		/// </summary>
		[AppResource("CM720BetchUpgradeFirmwareRemoter")]
		public ICM720BetchUpgradeFirmwareRemoter DeviceRemoter;
		[AppUri("BetchUpgradeFirmware")]
		public void BetchUpgradeFirmware([AppParameter]JToken param)
		{
			DeviceRemoter.BetchUpgradeFirmware(param);
		}
	}

	#endregion

	//---------------------------------------------------------------------------
	//CM720固件升级
	//--------------------------------------------------------------------------

	#region CM720固件升级

	[AppController("/Remote/CM720")]
	public class CM720UpgradeFirmwareRemoteController
	{
		[AppResource("CM720UpgradeFirmwareRemoter")]
		public ICM720UpgradeFirmwareRemoter DeviceRemoter;
		[AppUri("UpgradeFirmware")]
		public void UpgradeFirmware([AppParameter]JToken param)
		{
			DeviceRemoter.UpgradeFirmware(param);
		}
	}

	#endregion
}
