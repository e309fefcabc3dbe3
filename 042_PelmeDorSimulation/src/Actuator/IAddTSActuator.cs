/*
 * Contract for starting the add-simulator workflow from a JSON parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Simulation.Actuator {
	/// <summary>
	/// 添加模拟器执行器接口
	/// </summary>
	public interface IAddTSActuator {
		void AddSimulator(JToken param);
	}
}
