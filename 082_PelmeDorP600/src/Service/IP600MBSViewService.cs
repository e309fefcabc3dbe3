using PelmeDor.Common.Service;

namespace PelmeDor.P600.Service
{
    /// <summary>
    /// P600 MBS视图服务: the P600 bean of the MBS view service.
    /// </summary>
    public interface IP600MBSViewService : IMBSViewService
    {
    }
}
