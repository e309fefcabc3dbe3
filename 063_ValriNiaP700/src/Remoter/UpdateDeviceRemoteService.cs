/*
 * Five controllers, one per device model path (CI710, CM730, CM720, CM710, PU710), each bind an
 * UpdateDevice URI and forward the JSON parameter unchanged to their own model-specific remoter.
 * No result is returned, so whatever the update produces stays inside the remoter; the controllers
 * differ only in path, resource name and interface type.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
	#region CI710

	[AppController("/Remote/CI710")]
	public class CI710UpdateDeviceRemoteController
	{
		/// <summary>
		/// Resource names are distinct per model, so the same URI on another path reaches a
		/// different remoter; this public field is not assigned in the class.
		/// </summary>
		[AppResource("CI710UpdateDeviceRemoter")]
		public ICI710UpdateDeviceRemoter DeviceRemoter;
		[AppUri("UpdateDevice")]
		public void UpdateDevice([AppParameter]JToken param)
		{
			DeviceRemoter.UpdateDevice(param);
		}
	}

	#endregion

	#region CM730

	[AppController("/Remote/CM730")]
	public class CM730UpdateDeviceRemoteController
	{
		[AppResource("CM730UpdateDeviceRemoter")]
		public ICM730UpdateDeviceRemoter DeviceRemoter;
		[AppUri("UpdateDevice")]
		public void UpdateDevice([AppParameter]JToken param)
		{
			DeviceRemoter.UpdateDevice(param);
		}
	}

	#endregion

	#region CM720

	[AppController("/Remote/CM720")]
	public class CM720UpdateDeviceRemoteController
	{
		[AppResource("CM720UpdateDeviceRemoter")]
		public ICM720UpdateDeviceRemoter DeviceRemoter;
		[AppUri("UpdateDevice")]
		public void UpdateDevice([AppParameter]JToken param)
		{
			DeviceRemoter.UpdateDevice(param);
		}
	}

	#endregion

	#region CM710

	[AppController("/Remote/CM710")]
	public class CM710UpdateDeviceRemoteController
	{
		[AppResource("CM710UpdateDeviceRemoter")]
		public ICM710UpdateDeviceRemoter DeviceRemoter;
		[AppUri("UpdateDevice")]
		public void UpdateDevice([AppParameter]JToken param)
		{
			DeviceRemoter.UpdateDevice(param);
		}
	}

	#endregion

	#region PU710

	[AppController("/Remote/PU710")]
	public class PU710UpdateDeviceRemoteController
	{
		[AppResource("PU710UpdateDeviceRemoter")]
		public IPU710UpdateDeviceRemoter DeviceRemoter;
		[AppUri("UpdateDevice")]
		public void UpdateDevice([AppParameter]JToken param)
		{
			DeviceRemoter.UpdateDevice(param);
		}
	}

	#endregion
}
