/*
 * Forwards variable group refresh updates unchanged to the injected refresh service; the
 * controller returns nothing and validates nothing.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Refresh/ProfiNet/Variable")]
	public class ProfiNetVariableGroupRefreshController {
		[AppResource("ProfiNetVariableGroupRefreshService")]
		public IProfiNetVariableGroupRefreshService GroupService;

		[AppUri("UpdateGroup")]
		public void UpdateGroup ([AppParameter]JToken param) {
			GroupService.UpdateGroup(param);
		}
	}
}
