namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// The PU710's own UpdateDeviceRemoter bean, routed under /Remote/PU710.
    /// </summary>
    public interface IPU710UpdateDeviceRemoter : IUpdateDeviceRemoter
    {
    }
}
