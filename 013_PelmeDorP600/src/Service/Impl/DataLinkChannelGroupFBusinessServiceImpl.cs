/*
 * Passes a group deletion request, identified by a string parameter, directly to the injected
 * proxy with no checks.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkChannelGroupFBusinessService", Type = typeof(IDataLinkChannelGroupFBusinessService))]
    public class DataLinkChannelGroupFBusinessServiceImpl : IDataLinkChannelGroupFBusinessService
    {
        [AppResource("DataLinkChannelGroupFProxy")]
        public IDataLinkChannelGroupFProxy GroupService;

        public void DeleteGroup(string param)
        {
            // Exceptions from the proxy propagate to the caller unchanged.
            GroupService.DeleteGroup(param);
        }
    }
}
