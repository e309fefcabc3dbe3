/*
 * Exposes /Config/MQTT/Aliyun/TSL/GeoLocation/GetVariable, which takes no parameter and returns
 * the geo-location TSL property definition built by the injected config service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Data.Common;
using System.Data.Linq;
using PelmeDor.Common.Service;


namespace PelmeDor.Common.Controller
{
    [AppController("/Config/MQTT/Aliyun/TSL/GeoLocation")]
    public class AliyunMQTTTSLGeoLocationVariableConfigController
    {
        [AppResource("AliyunMQTTTSLGeoLocationVariableConfigService")]
        public IAliyunMQTTTSLGeoLocationVariableConfigService VariableService;

        [AppUri("GetVariable")]
        public JToken GetVariable()
        {
            return VariableService.GetVariable();
        }
    }
}
