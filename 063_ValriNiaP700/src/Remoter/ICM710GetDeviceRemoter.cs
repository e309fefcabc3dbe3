namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// The CM710's own GetDeviceRemoter bean, routed under /Remote/CM710.
    /// </summary>
    public interface ICM710GetDeviceRemoter : IGetDeviceRemoter
    {
    }
}
