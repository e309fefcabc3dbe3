/*
 * Routes DeleteVariable under /Actuator/MBS to the injected MBSVariableDeleteActuator service,
 * passing the string parameter through.
 */
namespace PelmeDor.Common.Actuator {
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class MBSVariableDeleteActuatorController {
		[AppResource ("MBSVariableDeleteActuator")]
		public IMBSVariableDeleteActuator VariableService;
		[AppUri ("DeleteVariable")]
		public void DeleteVariable ([AppParameter] string param) {
			VariableService.DeleteVariable(param);
		}
	}
}
