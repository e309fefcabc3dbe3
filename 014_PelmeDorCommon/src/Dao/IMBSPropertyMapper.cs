using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// MBSProperty表数据库接口封装
    /// </summary>
    public interface IMBSPropertyMapper
    {
        /// <summary>
        /// 更新MBSProperty表数据
        /// </summary>
        /// <param name="parentId">MBSProperty的父节点的Id</param>
        /// <param name="byte16Order">16位的填充模式</param>
        /// <param name="byte32Order">32位的填充模式</param>
        /// <param name="byte64Order">64位的填充模式</param>
        /// <param name="stringOrder">字符串的填充模式</param>
        /// <param name="stringEncode">字符串的编码模式</param>
        /// <returns>修改成功的行数</returns>
        int UpdatePropertyByParentId(string parentId, string byte16Order, string byte32Order, string byte64Order, string stringOrder, string stringEncode);
    }
}
