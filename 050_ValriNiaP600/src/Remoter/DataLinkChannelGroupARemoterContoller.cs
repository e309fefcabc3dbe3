/*
 * Routes a request for the channel group list to the injected remoter under the "/Remoter" prefix.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter")]
    public class DataLinkChannelGroupARemoterContoller
    {
        [AppResource("DataLinkChannelGroupARemoter")]
        public IDataLinkChannelGroupARemoter ChannelGroupService;

        /// <summary>
        /// Passes the string parameter on unchanged and returns the remoter's JSON as it is;
        /// ChannelGroupService must be assigned, or the call throws NullReferenceException.
        /// </summary>
        [AppUri("GetChannelGroupList")]
        public JToken GetChannelGroupList([AppParameter]string param)
        {
            return ChannelGroupService.GetChannelGroupList(param);
        }
    }
}
