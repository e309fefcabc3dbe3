/*
 * Hands module refresh updates unchanged to the injected refresh service; its controller string is
 * shared with the variable refresh controller.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Refresh/ProfiNet")]
	public class ProfiNetModuleRefreshController {
		[AppResource("ProfiNetModuleRefreshService")]
		public IProfiNetModuleRefreshService ModuleService;

		[AppUri("UpdateModule")]
		public void UpdateModule ([AppParameter]JToken param) {
			ModuleService.UpdateModule(param);
		}
	}
}
