using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// MBS数据库接口封装（专为观察者提供服务）
    /// </summary>
    public interface IMBSObserverMapper
    {
        /// <summary>
        /// 更新MBS的名字
        /// </summary>
        /// <param name="mbsId">MBS的Id</param>
        /// <param name="name">MBS的名字</param>
        /// <returns>修改成功的行数</returns> 
        int UpdateMBS(string mbsId, string name);
    }
}
