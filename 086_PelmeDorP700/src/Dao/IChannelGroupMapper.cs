using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    /// <summary>
    /// Data access for module group rows.
    /// </summary>
    public interface IChannelGroupMapper
    {
        /// <summary>
        /// 根据参数指定的模块删除节点
        /// </summary>
        /// <param name="param">模块ID</param>
        void DeleteGroup(string param);
    }
}
