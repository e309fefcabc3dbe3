/*
 * Contract for starting the delete-simulator workflow from a string parameter.
 */
namespace PelmeDor.Simulation.Actuator {
	/// <summary>
	/// 删除模拟器执行器接口
	/// </summary>
	public interface IDeleteTSActuator {
		void DeleteSimulator(string param);
	}
}
