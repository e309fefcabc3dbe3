/*
 * Forwards the JSON parameter unchanged to the proxy's AddGroup and returns that call's string
 * result as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkChannelGroupEBusinessService", Type = typeof(IDataLinkChannelGroupEBusinessService))]
    public class DataLinkChannelGroupEBusinessServiceImpl : IDataLinkChannelGroupEBusinessService
    {
        [AppResource("DataLinkChannelGroupEProxy")]
        public IDataLinkChannelGroupEProxy GroupService;

        /// <summary>
        /// The method name differs from the proxy call it makes: AddGroupByName simply calls
        /// AddGroup with the same token.
        /// </summary>
        public string AddGroupByName(JToken param)
        {
            return GroupService.AddGroup(param);
        }
    }
}
