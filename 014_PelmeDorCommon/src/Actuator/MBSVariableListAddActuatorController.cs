/*
 * Routes AddVariableList under /Actuator/MBS to the injected MBSVariableListAddActuator service
 * and returns that service's JArray result unchanged.
 */
namespace PelmeDor.Common.Actuator {
	using Newtonsoft.Json.Linq;
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class MBSVariableListAddActuatorController {
		[AppResource ("MBSVariableListAddActuator")]
		public IMBSVariableListAddActuator VariableService;
		[AppUri ("AddVariableList")]
		public JArray AddVariableList ([AppParameter] JToken param) {
			return VariableService.AddVariableList(param);
		}
	}
}
