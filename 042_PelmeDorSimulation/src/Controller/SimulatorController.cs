/*
 * Routes /Simulator Add, Update, Delete and Get to SimulatorService, which stores simulator
 * records. Add returns the generated id and Delete takes an id; the truboot.xml reader uses Add to
 * record the simulator it finds.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Simulation.Service;

namespace PelmeDor.Simulation.Controller {
	/// <summary>
	/// 模拟器控制器
	/// </summary>
	[AppController("/Simulator")]
	public class SimulatorController {

		[AppResource("SimulatorService")]
		public ISimulatorService SimulatorService;



		[AppUri("Add")]
		public string AddSimulator([AppParameter]JToken param) {

			return SimulatorService.AddSimulator(param);
		}

		[AppUri("Update")]
		public void UpdateSimulator([AppParameter]JToken param) {

			SimulatorService.UpdateSimulator(param);
		}

		[AppUri("Delete")]
		public void DeleteSimulator([AppParameter]string param) {

			SimulatorService.DeleteSimulator(param);
		}

		[AppUri("Get")]
		public JToken GetSimulator() {

			return SimulatorService.GetSimulator();
		}
	}
}
