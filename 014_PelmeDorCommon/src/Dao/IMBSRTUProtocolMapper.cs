using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// MBSRTUProtocol表数据库接口封装
    /// </summary>
    public interface IMBSRTUProtocolMapper
    {
        /// <summary>
        /// 更新MBSRTUProtocol表数据
        /// </summary>
        /// <param name="parentId">MBSRTUProtocol的父节点的Id</param>
        /// <param name="baudRate">通讯速度</param>
        /// <param name="dataBit">数据位</param>
        /// <param name="checkBit">校验位</param>
        /// <param name="stopBit">停止位</param>
        /// <returns>修改成功的行数</returns>
        int UpdateProtocolByParentId(string parentId, string baudRate, string dataBit, string checkBit, string stopBit);
    }
}
