using PelmeDor.Simulation.Entity;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Simulation.Dao {
    /// <summary>
    /// 项目数据层接口定义
    /// </summary>
    public interface IProjectMapper {

        /// <summary>
        /// 更新分隔条距离
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        int UpdateSplitterDistance(int param);
    }
}
