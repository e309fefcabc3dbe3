/*
 * Passes interface submodule refresh updates straight to the injected refresh service, with no
 * checks here; the field is null until assigned from outside.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Refresh/ProfiNet/Interface/Sub")]
	public class ProfiNetInterfaceSubModuleRefreshController {
		[AppResource("ProfiNetInterfaceSubModuleRefreshService")]
		public IProfiNetInterfaceSubModuleRefreshService ModuleService;

		[AppUri("UpdateModule")]
		public void UpdateModule ([AppParameter]JToken param) {
			ModuleService.UpdateModule(param);
		}
	}
}
