namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// The CM730's own UpdateDeviceRemoter bean, routed under /Remote/CM730.
    /// </summary>
    public interface ICM730UpdateDeviceRemoter : IUpdateDeviceRemoter
    {
    }
}
