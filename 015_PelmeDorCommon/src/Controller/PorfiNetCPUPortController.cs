/*
 * Routes port requests to the injected port service. Each method passes its AppParameter value
 * through unchanged and returns the service's result, with no checks or error handling of its own.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/ProfiNet/CPU")]
	public class PorfiNetCPUPortController {
		/// <summary>
		/// Not initialized here, so it is null until assigned from outside, and any endpoint called
		/// before then throws NullReferenceException.
		/// </summary>
		[AppResource("ProfiNetCPUPortService")]
		public IProfiNetCPUPortService PortService;

		[AppUri("AddPort")]
		public string AddPort ([AppParameter]JToken param) {
			return PortService.AddPort(param);
		}

		[AppUri("UpdatePort")]
		public void UpdatePort ([AppParameter]JToken param) {
			PortService.UpdatePort(param);
		}

		[AppUri("DeletePort")]
		public void DeletePort ([AppParameter]string param) {
			PortService.DeletePort(param);
		}

		[AppUri("DeletePortList")]
		public void DeletePortList ([AppParameter]string param) {
			PortService.DeletePortList(param);
		}

		[AppUri("GetPort")]
		public JToken GetPort ([AppParameter]string param) {
			return PortService.GetPort(param);
		}

		[AppUri("GetPortList")]
		public JArray GetPortList ([AppParameter]string param) {
			return PortService.GetPortList(param);
		}
	}
}
