namespace PelmeDor.P600.Service
{
    /// <summary>
    /// 添加变量参数: the keys of the variable JToken (read through nameof).
    /// </summary>
    public interface IDLCAddVariableParam
    {
        string DataId { get; }
        string DataType { get; }
        string Description { get; }
        string MBlockId { get; }
        string StorageArea { get; }
    }
}
