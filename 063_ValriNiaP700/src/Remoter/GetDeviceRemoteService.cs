/*
 * Five controllers, one per device model path (CI710, CM730, CM720, CM710, PU710), each bind the
 * same GetDevice URI and return whatever JToken their model-specific remoter produces. None of
 * them inspects or changes the parameter or the result, so the shape of the reply depends entirely
 * on the injected remoter.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
	#region CI710

	[AppController("/Remote/CI710")]
	public class CI710GetDeviceRemoteController
	{
		/// <summary>
		/// Each controller has its own resource name, so the same GetDevice URI on another model
		/// path reaches a different remoter; the public field is not assigned in this class.
		/// </summary>
		[AppResource("CI710GetDeviceRemoter")]
		public ICI710GetDeviceRemoter DeviceRemoter;
		[AppUri("GetDevice")]
		public JToken GetDevice([AppParameter] JToken param)
		{
			return DeviceRemoter.GetDevice(param);
		}
	}

	#endregion

	#region CM730

	[AppController("/Remote/CM730")]
	public class CM730GetDeviceRemoteController
	{
		[AppResource("CM730GetDeviceRemoter")]
		public ICM730GetDeviceRemoter DeviceRemoter;
		[AppUri("GetDevice")]
		public JToken GetDevice([AppParameter]JToken param)
		{
			return DeviceRemoter.GetDevice(param);
		}
	}

	#endregion

	#region CM720

	[AppController("/Remote/CM720")]
	public class CM720GetDeviceRemoteController
	{
		[AppResource("CM720GetDeviceRemoter")]
		public ICM720GetDeviceRemoter DeviceRemoter;
		[AppUri("GetDevice")]
		public JToken GetDevice(
			[AppParameter]JToken param)
		{
			return DeviceRemoter.GetDevice(param);
		}
	}

	#endregion

	#region CM710

	[AppController("/Remote/CM710")]
	public class CM710GetDeviceRemoteController
	{
		[AppResource("CM710GetDeviceRemoter")]
		public ICM710GetDeviceRemoter DeviceRemoter;
		[AppUri("GetDevice")]
		public JToken GetDevice([AppParameter] JToken param)
		{
			return DeviceRemoter.GetDevice(param);
		}
	}

	#endregion

	#region PU710

	[AppController("/Remote/PU710")]
	public class PU710GetDeviceRemoteController
	{
		[AppResource("PU710GetDeviceRemoter")]
		public IPU710GetDeviceRemoter DeviceRemoter;
		[AppUri("GetDevice")]
		public JToken GetDevice([AppParameter] JToken param)
		{
			return DeviceRemoter.GetDevice(param);
		}
	}

	#endregion
}
