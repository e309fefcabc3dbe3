/*
 * Routes the /Business URIs AddSimulator, DeleteSimulator and OpenSimulator to
 * SimulatorBusinessService; the add and delete actuators send their requests to the first two.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Simulation.Service;

namespace PelmeDor.Simulation.Controller {
	/// <summary>
	/// 模拟器控制器
	/// </summary>
	[AppController("/Business")]
	public class SimulatorBusinessController {

		[AppResource("SimulatorBusinessService")]
		public ISimulatorBusinessService SimulatorService;



		[AppUri("AddSimulator")]
		public void AddSimulator([AppParameter]JToken param) {

			SimulatorService.AddSimulator(param);
		}

		[AppUri("DeleteSimulator")]
		public void DeleteSimulator([AppParameter]string param) {

			SimulatorService.DeleteSimulator(param);
		}

		[AppUri("OpenSimulator")]
		public void OpenSimulator() {

			SimulatorService.OpenSimulator();
		}
	}
}
