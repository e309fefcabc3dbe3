using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// MBSRTUReference表数据库接口封装
    /// </summary>
    public interface IMBSRTUReferenceMapper
    {
        /// <summary>
        /// 更新MBSRTUReference表数据
        /// </summary>
        /// <param name="parentId">MBSRTUReference的父节点的Id</param>
        /// <param name="dataId">MBSRTUReference的引用Id</param>
        /// <returns>修改成功的行数</returns>
        int UpdateReferenceByParentId(string parentId, string dataId);
    }
}
