/*
 * Data access contract that rewrites a simulator's name and description by its id.
 */
using Mimevan.Tools.DataBase;
using PelmeDor.Simulation.Entity;

namespace PelmeDor.Simulation.Dao {
	/// <summary>
	/// 模拟器数据访问接口
	/// </summary>
	public interface ISimulatorMapper {

		int UpdateSimulator(string id, string name, string desc);
	}
}
