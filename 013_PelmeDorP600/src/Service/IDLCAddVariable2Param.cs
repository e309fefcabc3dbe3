namespace PelmeDor.P600.Service
{
    /// <summary>
    /// 添加变量参数: the keys of the variable JToken (read through nameof).
    /// </summary>
    public interface IDLCAddVariable2Param
    {
        string AddrOffset { get; }
        string BitOffset { get; }
        string DataId { get; }
        string DataType { get; }
        string Description { get; }
        string GroupId { get; }
        string GroupName { get; }
        string Name { get; }
        string OPC { get; }
        string StorageArea { get; }
    }
}
