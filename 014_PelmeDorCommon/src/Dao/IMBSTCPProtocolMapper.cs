using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// MBSTCPProtocol表数据库接口封装
    /// </summary>
    public interface IMBSTCPProtocolMapper
    {
        /// <summary>
        /// 更新MBSTCPProtocol表数据
        /// </summary>
        /// <param name="parentId">MBSTCPProtocol的父节点的Id</param>
        /// <param name="port">TCP的端口</param>
        /// <returns>修改成功的行数</returns>
        int UpdateProtocolByParentId(string parentId, string port);
    }
}
