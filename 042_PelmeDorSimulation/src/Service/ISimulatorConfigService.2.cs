/*
 * Contract behind the /Config URIs: list simulator definitions, or look one up by name or device.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Simulation.Service {
	/// <summary>
	/// 模拟器配置服务 
	/// </summary>
	public interface ISimulatorConfigService {

		JArray GetSimulatorList();

		JToken GetSimulatorByName(string param);

		JToken GetSimulatorByDevice(string param);
	}
}
