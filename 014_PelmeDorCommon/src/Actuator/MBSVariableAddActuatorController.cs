/*
 * Routes AddVariable under /Actuator/MBS to the injected MBSVariableAddActuator service and
 * returns that service's string result unchanged.
 */
namespace PelmeDor.Common.Actuator {
	using Newtonsoft.Json.Linq;
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class MBSVariableAddActuatorController {
		[AppResource ("MBSVariableAddActuator")]
		public IMBSVariableAddActuator VariableService;
		[AppUri ("AddVariable")]
		public string AddVariable ([AppParameter] JToken param) {
			return VariableService.AddVariable (param);
		}
	}
}
