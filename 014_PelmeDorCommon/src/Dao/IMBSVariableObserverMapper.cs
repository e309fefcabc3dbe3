using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// MBSVariable表数据库接口封装（专为观察者提供服务）
    /// </summary>
    public interface IMBSVariableObserverMapper
    {
        /// <summary>
        /// 修改MBS变量
        /// </summary>
        /// <param name="variableId">变量的Id</param>
        /// <param name="name">变量的名字</param>
        /// <param name="opc">是否共享</param>
        /// <param name="desc">变量的描述</param>
        /// <returns>修改成功的行数</returns>
        int UpdateVariable(string variableId, string name, bool opc, string desc);
    }
}
