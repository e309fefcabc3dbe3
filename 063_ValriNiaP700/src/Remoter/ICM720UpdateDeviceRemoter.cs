namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// The CM720's own UpdateDeviceRemoter bean, routed under /Remote/CM720.
    /// </summary>
    public interface ICM720UpdateDeviceRemoter : IUpdateDeviceRemoter
    {
    }
}
