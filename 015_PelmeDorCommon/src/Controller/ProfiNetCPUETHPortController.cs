/*
 * Forwards ETH port requests to the injected port service unchanged and returns any result. Port
 * data and IP address can each be updated in two forms, directly or ByParentId, and each form maps
 * to its own service method.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/ProfiNet/CPU/ETH")]
	public class ProfiNetCPUETHPortController {
		[AppResource("ProfiNetCPUETHPortService")]
		public IProfiNetCPUETHPortService PortService;

		[AppUri("AddPort")]
		public string AddPort ([AppParameter]JToken param) {
			return PortService.AddPort(param);
		}

		[AppUri("UpdatePort")]
		public void UpdatePort ([AppParameter]JToken param) {
			PortService.UpdatePort(param);
		}

		/// <summary>
		/// The ByParentId variants take the same parameter type as their plain counterparts; only
		/// the service method called differs.
		/// </summary>
		[AppUri("UpdatePortByParentId")]
		public void UpdatePortByParentId ([AppParameter]JToken param) {
			PortService.UpdatePortByParentId(param);
		}

		[AppUri("DeletePortByParentId")]
		public void DeletePortByParentId ([AppParameter]string param) {
			PortService.DeletePortByParentId(param);
		}
		
		[AppUri("GetPortByParentId")]
		public JToken GetPortByParentId ([AppParameter]string param) {
			return PortService.GetPortByParentId(param);
		}

		[AppUri("UpdateIPAddress")]
		public void UpdateIPAddress ([AppParameter]JToken param) {
			PortService.UpdateIPAddress(param);
		}

		[AppUri("UpdateIPAddressByParentId")]
		public void UpdateIPAddressByParentId ([AppParameter]JToken param) {
			PortService.UpdateIPAddressByParentId(param);
		}
	}
}
