/*
 * Passes port submodule refresh updates to the injected refresh service; the JToken goes through
 * as received, and nothing is returned or checked here.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Refresh/ProfiNet/Port/Sub")]
	public class ProfiNetPortSubModuleRefreshController {
		[AppResource("ProfiNetPortSubModuleRefreshService")]
		public IProfiNetPortSubModuleRefreshService ModuleService;

		[AppUri("UpdateModule")]
		public void UpdateModule ([AppParameter]JToken param) {
			ModuleService.UpdateModule(param);
		}
	}
}
