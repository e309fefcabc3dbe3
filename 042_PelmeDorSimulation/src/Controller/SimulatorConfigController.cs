/*
 * Routes /Config URIs to SimulatorConfigService for reading simulator definitions: the full list,
 * one looked up by name, or one by device type. The truboot.xml reader calls GetSimulatorByDevice
 * with the CPU type attribute.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Simulation.Service;

namespace PelmeDor.Simulation.Controller {
	/// <summary>
	/// 模拟器控制器
	/// </summary>
	[AppController("/Config")]
	public class SimulatorConfigController {

		[AppResource("SimulatorConfigService")]
		public ISimulatorConfigService SimulatorService;



		[AppUri("GetSimulatorList")]
		public JArray GetSimulatorList() {

			return SimulatorService.GetSimulatorList();
		}

		[AppUri("GetSimulatorByName")]
		public JToken GetSimulatorByName([AppParameter]string param) {

			return SimulatorService.GetSimulatorByName(param);
		}

		[AppUri("GetSimulatorByDevice")]
		public JToken GetSimulatorByDevice([AppParameter]string param) {

			return SimulatorService.GetSimulatorByDevice(param);
		}
	}
}
