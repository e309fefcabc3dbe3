/*
 * Contract behind the /Simulator URIs for adding, updating, deleting and reading stored simulator
 * records.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Simulation.Service {
	/// <summary>
	/// 模拟器服务 
	/// </summary>
	public interface ISimulatorService {

		string AddSimulator(JToken param);

		void UpdateSimulator(JToken param);

		void DeleteSimulator(string param);

		JToken GetSimulator();
	}
}
