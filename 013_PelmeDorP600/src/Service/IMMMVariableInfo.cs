namespace PelmeDor.P600.Service
{
    /// <summary>
    /// 内存变量信息: the keys of a memory variable JToken (read through nameof).
    /// </summary>
    public interface IMMMVariableInfo
    {
        string Category { get; }
        string DataId { get; }
        string Description { get; }
        string ParentId { get; }
        string Size { get; }
        string StorageArea { get; }
    }
}
