namespace PelmeDor.P600.Service
{
    /// <summary>
    /// 通道信息: the keys of a channel's JToken (read through nameof).
    /// </summary>
    public interface IChannelInfo
    {
        string ChannelType { get; }
        string DataType { get; }
        string Description { get; }
        string IOType { get; }
        string Name { get; }
        string OPC { get; }
        string OrderNumber { get; }
        string ParentId { get; }
        string SignalType { get; }
    }
}
