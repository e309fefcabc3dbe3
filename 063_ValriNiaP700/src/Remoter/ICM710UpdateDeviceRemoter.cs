namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// The CM710's own UpdateDeviceRemoter bean, routed under /Remote/CM710.
    /// </summary>
    public interface ICM710UpdateDeviceRemoter : IUpdateDeviceRemoter
    {
    }
}
