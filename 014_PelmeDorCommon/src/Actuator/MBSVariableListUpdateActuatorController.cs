/*
 * Routes UpdateVariableList under /Actuator/MBS to the injected MBSVariableListUpdateActuator
 * service, passing the parameter as a JArray and returning nothing.
 */
namespace PelmeDor.Common.Actuator {
	using Newtonsoft.Json.Linq;
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class MBSVariableListUpdateActuatorController {
		[AppResource ("MBSVariableListUpdateActuator")]
		public IMBSVariableListUpdateActuator VariableService;

		[AppUri ("UpdateVariableList")]
		public void UpdateVariableList ([AppParameter] JArray param) {
			VariableService.UpdateVariableList(param);
		}
	}
}
