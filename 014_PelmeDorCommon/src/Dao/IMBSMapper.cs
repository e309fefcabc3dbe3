using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// MBS表数据库接口封装
    /// </summary>
    public interface IMBSMapper
    {
        /// <summary>
        /// 更新MBS的启用状态
        /// </summary>
        /// <param name="mbsId">MBS的Id</param>
        /// <param name="enable">是否启用的状态</param>
        /// <returns>修改成功的行数</returns>
        int UpdateEnable(string mbsId, bool enable);
    }
}
