/*
 * Routes UpdateVariable under /Actuator/MBS to the injected MBSVariableUpdateActuator service,
 * forwarding the JSON parameter as received and returning nothing.
 */
namespace PelmeDor.Common.Actuator {
	using Newtonsoft.Json.Linq;
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class MBSVariableUpdateActuatorController {
		[AppResource ("MBSVariableUpdateActuator")]
		public IMBSVariableUpdateActuator VariableService;
		[AppUri ("UpdateVariable")]
		public void UpdateVariable ([AppParameter] JToken param) {
			VariableService.UpdateVariable (param);
		}
	}
}
