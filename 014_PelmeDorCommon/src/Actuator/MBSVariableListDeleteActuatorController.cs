/*
 * Routes DeleteVariableList under /Actuator/MBS to the injected MBSVariableListDeleteActuator
 * service, passing the parameter as a JArray and returning nothing.
 */
namespace PelmeDor.Common.Actuator {
	using Newtonsoft.Json.Linq;
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class MBSVariableListDeleteActuatorController {
		[AppResource ("MBSVariableListDeleteActuator")]
		public IMBSVariableListDeleteActuator VariableService;
		[AppUri ("DeleteVariableList")]
		public void DeleteVariableList ([AppParameter] JArray param) {
			VariableService.DeleteVariableList(param);
		}
	}
}
