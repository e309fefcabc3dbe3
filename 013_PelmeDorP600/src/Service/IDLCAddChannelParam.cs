namespace PelmeDor.P600.Service
{
    /// <summary>
    /// 添加通道参数: the keys of the JToken that /DataLink/Channel/Add takes (read through nameof).
    /// </summary>
    public interface IDLCAddChannelParam
    {
        string Description { get; }
        string GGroupId { get; }
        string GGroupName { get; }
        string IMBlockId { get; }
        string IOType { get; }
        string MBlockId { get; }
        string ModuleCategory { get; }
        string ModuleType { get; }
        string Name { get; }
        string NameNumber { get; }
        string ParentId { get; }
        string QMBlockId { get; }
        string SignalType { get; }
        string StorageArea { get; }
    }
}
