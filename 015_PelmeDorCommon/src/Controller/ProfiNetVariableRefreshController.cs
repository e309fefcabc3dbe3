/*
 * Forwards variable refresh updates unchanged to the injected refresh service; its controller
 * string is shared with the module refresh controller.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Refresh/ProfiNet")]
	public class ProfiNetVariableRefreshController {
		[AppResource("ProfiNetVariableRefreshService")]
		public IProfiNetVariableRefreshService VariableService;

		[AppUri("UpdateVariable")]
		public void UpdateVariable ([AppParameter]JToken param) {
			VariableService.UpdateVariable(param);
		}
	}
}
