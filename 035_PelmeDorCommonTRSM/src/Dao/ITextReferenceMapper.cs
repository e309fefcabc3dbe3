namespace PelmeDor.Common.TRSM.Dao
{
    /// <summary>
    /// 文本引用Mapper接口
    /// </summary>
    public interface ITextReferenceMapper
    {
        /// <summary>
        /// 更新文本引用
        /// </summary>
        /// <param name="referenceId">文本引用Id</param>
        /// <param name="name">引用名称</param>
        int UpdateReference(string referenceId, string name);
    }
}
