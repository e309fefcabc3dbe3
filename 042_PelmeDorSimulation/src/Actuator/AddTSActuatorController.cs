/*
 * Exposes the /Actuator AddSimulator URI and hands its JSON parameter unchanged to the
 * AddTSActuator service, which runs the add workflow.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

namespace PelmeDor.Simulation.Actuator {
	/// <summary>
	/// 模拟器控制器
	/// </summary>
	[AppController("/Actuator")]
	public class AddTSActuatorController {
		[AppResource("AddTSActuator")]
		public IAddTSActuator SimulatorService;



		[AppUri("AddSimulator")]
		public void AddSimulator([AppParameter]JToken param) {
			SimulatorService.AddSimulator(param);
		}
	}
}
