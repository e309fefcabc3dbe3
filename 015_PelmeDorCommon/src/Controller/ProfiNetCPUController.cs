/*
 * Forwards CPU add, update, delete and get requests to the injected CPU service, passing each
 * AppParameter value through as is and returning any result.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	/// <summary>
	/// Shared with the argument and variable controllers, whose URI strings differ from these.
	/// </summary>
	[AppController("/ProfiNet")]
	public class ProfiNetCPUController {
		[AppResource("ProfiNetCPUService")]
		public IProfiNetCPUService CPUService;

		[AppUri("AddCPU")]
		public string AddCPU ([AppParameter]JToken param) {
			return CPUService.AddCPU(param);
		}

		[AppUri("UpdateCPU")]
		public void UpdateCPU ([AppParameter]JToken param) {
			CPUService.UpdateCPU(param);
		}

		[AppUri("DeleteCPU")]
		public void DeleteCPU ([AppParameter]string param) {
			CPUService.DeleteCPU(param);
		}

		[AppUri("GetCPU")]
		public JToken GetCPU ([AppParameter]string param) {
			return CPUService.GetCPU(param);
		}
	}
}
