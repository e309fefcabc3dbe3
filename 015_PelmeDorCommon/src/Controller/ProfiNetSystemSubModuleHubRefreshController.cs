/*
 * Forwards system submodule hub refresh updates to the injected hub service as received; the
 * controller returns nothing and adds no checks.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Refresh/ProfiNet/System/Sub/Module")]
	public class ProfiNetSystemSubModuleHubRefreshController {
		[AppResource("ProfiNetSystemSubModuleHubRefreshService")]
		public IProfiNetSystemSubModuleHubRefreshService HubService;

		[AppUri("UpdateHub")]
		public void UpdateHub ([AppParameter]JToken param) {
			HubService.UpdateHub(param);
		}
	}
}
