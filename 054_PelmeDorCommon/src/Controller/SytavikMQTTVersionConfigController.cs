using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 配置模块: the Sytavik MQTT protocol versions. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Config/MQTT/Sytavik")]
    public class SytavikMQTTVersionConfigController
    {
        [AppResource("SytavikMQTTVersionConfigService")]
        public ISytavikMQTTVersionConfigService Service;

        [AppUri("GetVersionList")]
        public JArray GetVersionList()
        {
            return Service.GetVersionList();
        }
    }
}
