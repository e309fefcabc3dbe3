namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// The CM730's own GetDeviceRemoter bean, routed under /Remote/CM730.
    /// </summary>
    public interface ICM730GetDeviceRemoter : IGetDeviceRemoter
    {
    }
}
