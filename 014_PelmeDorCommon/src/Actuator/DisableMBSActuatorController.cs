/*
 * Routes the Disable call under /Actuator/MBS to the injected DisableMBSActuator resource, passing
 * the string parameter through unchanged.
 */
namespace PelmeDor.Common.Actuator {
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class DisableMBSActuatorController {
		[AppResource ("DisableMBSActuator")]
		public IDisableMBSActuator MBSActuator;
		[AppUri ("Disable")]
		public void DisableMBS([AppParameter]string param) {
			MBSActuator.DisableMBS(param);
		}
	}
}
