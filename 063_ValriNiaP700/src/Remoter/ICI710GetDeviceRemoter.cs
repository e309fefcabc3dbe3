namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// The CI710's own GetDeviceRemoter bean, routed under /Remote/CI710.
    /// </summary>
    public interface ICI710GetDeviceRemoter : IGetDeviceRemoter
    {
    }
}
