/*
 * Maps /ChannelType requests to ChannelTypeConfigService and passes the JSON parameter through
 * whole; the service reads ModuleType, IOType and ChannelType from it. The URI GetChannelTypeList
 * is handled by the method spelled GetChanneTypeList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;

namespace ValriNia.P700.Controller
{
    [AppController("/ChannelType")]
    public class ChannelTypeConfigController
    {
        [AppResource("ChannelTypeConfigService")]
        public IChannelTypeConfigService ChannelTypeService;

        [AppUri("GetChannelTypeList")]
        public JArray GetChanneTypeList([AppParameter] JToken param)
        {
            return ChannelTypeService.GetChanneTypeList(param);
        }

        [AppUri("GetChannelType")]
        public JToken GetChannelType([AppParameter] JToken param)
        {
            return ChannelTypeService.GetChannelType(param);
        }
    }
}
