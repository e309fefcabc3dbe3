/*
 * Passes hub name updates from UpdateNameByParentId to the injected hub observer service
 * unchanged; nothing is returned or checked here.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Observer/ProfiNet/Variable/Group/Hub")]
	public class ProfiNetVariableGroupHubObserverController {
		[AppResource("ProfiNetVariableGroupHubObserverService")]
		public IProfiNetVariableGroupHubObserverService HubService;

		[AppUri("UpdateNameByParentId")]
		public void UpdateNameByParentId ([AppParameter]JToken param) {
			HubService.UpdateNameByParentId(param);
		}
	}
}
