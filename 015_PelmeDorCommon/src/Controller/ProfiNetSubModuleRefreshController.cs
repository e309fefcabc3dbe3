/*
 * Hands submodule refresh updates unchanged to the injected refresh service; nothing is validated
 * or returned here, and the field is null until assigned from outside.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Refresh/ProfiNet/Sub")]
	public class ProfiNetSubModuleRefreshController {
		[AppResource("ProfiNetSubModuleRefreshService")]
		public IProfiNetSubModuleRefreshService ModuleService;

		[AppUri("UpdateModule")]
		public void UpdateModule ([AppParameter]JToken param) {
			ModuleService.UpdateModule(param);
		}
	}
}
