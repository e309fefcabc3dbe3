using PelmeDor.Simulation.Entity;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Simulation.Dao {
    /// <summary>
    /// 模拟器数据层接口定义
    /// </summary>
    public interface ISimulatorMapper {

        /// <summary>
        /// 更新模拟器
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        int UpdateSimulator(string id, string name, string desc);
    }
}
