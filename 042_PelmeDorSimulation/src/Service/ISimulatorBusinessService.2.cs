/*
 * Contract behind the /Business URIs: add from JSON, delete by string, and open a simulator.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Simulation.Service {
	/// <summary>
	/// 模拟器业务服务 
	/// </summary>
	public interface ISimulatorBusinessService {

		void AddSimulator(JToken param);

		void DeleteSimulator(string param);

		void OpenSimulator();
	}
}
