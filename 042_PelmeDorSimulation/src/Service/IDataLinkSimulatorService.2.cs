/*
 * Contract for adding, deleting and opening data link simulators, with the same signatures as the
 * business service.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Simulation.Service {
	/// <summary>
	/// 数据链路模拟器服务
	/// </summary>
	public interface IDataLinkSimulatorService {

		void AddSimulator(JToken param);

		void DeleteSimulator(string param);

		void OpenSimulator();
	}
}
