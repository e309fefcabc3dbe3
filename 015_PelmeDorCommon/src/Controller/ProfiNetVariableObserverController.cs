/*
 * Hands observed variable updates unchanged to the injected observer service, with no checks and
 * no return value in this controller.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Observer/ProfiNet")]
	public class ProfiNetVariableObserverController {
		[AppResource("ProfiNetVariableObserverService")]
		public IProfiNetVariableObserverService VariableService;

		[AppUri("UpdateVariable")]
		public void UpdateVariable ([AppParameter]JToken param) {
			VariableService.UpdateVariable(param);
		}
	}
}
