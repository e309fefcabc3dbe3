/*
 * Forwards CPU interface add, list-delete and list-get requests to the injected interface service
 * without checking or altering the parameter.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	/// <summary>
	/// Same controller string as the CPU port controller; the URI strings under it differ between
	/// the two classes.
	/// </summary>
	[AppController("/ProfiNet/CPU")]
	public class ProfiNetCPUInterfaceController {
		[AppResource("ProfiNetCPUInterfaceService")]
		public IProfiNetCPUInterfaceService InterfaceService;

		[AppUri("AddInterface")]
		public string AddInterface ([AppParameter]JToken param) {
			return InterfaceService.AddInterface(param);
		}

		[AppUri("DeleteInterfaceList")]
		public void DeleteInterfaceList ([AppParameter]string param) {
			InterfaceService.DeleteInterfaceList(param);
		}

		[AppUri("GetInterfaceList")]
		public JArray GetInterfaceList ([AppParameter]string param) {
			return InterfaceService.GetInterfaceList(param);
		}
	}
}
