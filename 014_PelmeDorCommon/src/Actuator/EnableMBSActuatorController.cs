/*
 * Routes the Enable call under /Actuator/MBS to the injected EnableMBSActuator resource, passing
 * the string parameter through unchanged.
 */
namespace PelmeDor.Common.Actuator {
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class EnableMBSActuatorController {
		[AppResource ("EnableMBSActuator")]
		public IEnableMBSActuator MBSActuator;
		[AppUri ("Enable")]
		public void EnableMBS([AppParameter]string param) {
			MBSActuator.EnableMBS(param);
		}
	}
}
