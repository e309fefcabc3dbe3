/*
 * Routes a request to update the channel group list to the injected remoter, under the same
 * "/Remoter" prefix as the fetch controller.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter")]
    public class DataLinkChannelGroupBRemoterContoller
    {
        [AppResource("DataLinkChannelGroupBRemoter")]
        public IDataLinkChannelGroupBRemoter ChannelGroupService;

        /// <summary>
        /// Returns nothing, so a caller learns the outcome only from the remoter; an unassigned
        /// ChannelGroupService throws NullReferenceException.
        /// </summary>
        [AppUri("UpdateChannelGroupList")]
        public void UpdateChannelGroupList([AppParameter]JToken param)
        {
            ChannelGroupService.UpdateChannelGroupList(param);
        }
    }
}
