/*
 * Exposes the /Actuator DeleteSimulator URI and passes its string parameter unchanged to the
 * DeleteTSActuator service, which runs the delete workflow.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Simulation.Actuator {
	/// <summary>
	/// 模拟器控制器
	/// </summary>
	[AppController("/Actuator")]
	public class DeleteTSActuatorController {

		[AppResource("DeleteTSActuator")]
		public IDeleteTSActuator SimulatorService;



		[AppUri("DeleteSimulator")]
		public void DeleteSimulator([AppParameter]string param) {
			SimulatorService.DeleteSimulator(param);
		}
	}
}
