/*
 * Exposes channel type lookups on the /Config/Channel route. Each endpoint passes the request's
 * JSON parameter unchanged to the injected channel type service and returns that service's result
 * as is.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Config/Channel")]
    public class ChannelTypeConfigController
    {

        /// <summary>
        /// Filled from the resource registered under this name; both endpoints dereference it, so
        /// it must be set before any request arrives.
        /// </summary>
        [AppResource("ChannelTypeConfigService")]
        public IChannelTypeConfigService ChannelTypeService;

        [AppUri("GetChannelTypeList")]
        public JArray GetChannelTypeList([AppParameter]JToken param)
        {
            return this.ChannelTypeService.GetChannelTypeList(param);
        }

        [AppUri("GetChannelType")]
        public JToken GetChannelType([AppParameter]JToken param)
        {
            return this.ChannelTypeService.GetChannelType(param);
        }

    }
}
