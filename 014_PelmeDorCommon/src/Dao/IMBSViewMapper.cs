using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// MBS数据视图数据库接口封装
    /// </summary>
    public interface IMBSViewMapper
    {
        /// <summary>
        /// 通过Id连接查找符合条件的MBS数据
        /// </summary>
        /// <param name="param">变量的Id</param>
        /// <returns>符合条件的MBS数据</returns>
        MBSViewEntity SelectMBS(string param);

        /// <summary>
        /// 通过父节点Id连接查找符合条件的MBS数据
        /// </summary>
        /// <param name="param">父节点的Id</param>
        /// <returns>符合条件的MBS数据</returns>
        MBSViewEntity SelectMBSByParentId(string param);
    }
}
