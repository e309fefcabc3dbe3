namespace PelmeDor.P600.Service
{
    /// <summary>
    /// 通道参数: the keys of a channel JToken (read through nameof).
    /// </summary>
    public interface IDLCChannelParam
    {
        string ChannelType { get; }
        string DataType { get; }
        string Description { get; }
        string Name { get; }
        string OPC { get; }
        string OrderNumber { get; }
    }
}
