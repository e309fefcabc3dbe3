namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// The CM720's own GetDeviceRemoter bean, routed under /Remote/CM720.
    /// </summary>
    public interface ICM720GetDeviceRemoter : IGetDeviceRemoter
    {
    }
}
