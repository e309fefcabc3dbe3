using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 配置模块: the Sytavik MQTT SSL protocols. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Config/MQTT/Sytavik/SSL")]
    public class SytavikMQTTSSLProtocolConfigController
    {
        [AppResource("SytavikMQTTSSLProtocolConfigService")]
        public ISytavikMQTTSSLProtocolConfigService Service;

        [AppUri("GetProtocolList")]
        public JArray GetProtocolList()
        {
            return Service.GetProtocolList();
        }
    }
}
