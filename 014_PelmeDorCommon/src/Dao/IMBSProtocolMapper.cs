using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// MBSProtocol表数据库接口封装
    /// </summary>
    public interface IMBSProtocolMapper
    {
        /// <summary>
        /// 更新MBSProtocol表数据
        /// </summary>
        /// <param name="parentId">MBSProtocol的父节点的Id</param>
        /// <param name="position">位置</param>
        /// <param name="delayTime">每次读取之后的延时时间(ms)</param>
        /// <param name="timeout">超时时间</param>
        /// <param name="protocol">MBS的协议</param>
        /// <returns>修改成功的行数</returns>
        int UpdateProtocolByParentId(string parentId, string position, int delayTime, int timeout, string protocol);
    }
}
