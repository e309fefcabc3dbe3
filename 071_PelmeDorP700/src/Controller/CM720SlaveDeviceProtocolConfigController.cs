/*
 * Exposes CM720 slave protocol configuration under the /Slave/CM720/Protocol controller path,
 * handing each call unchanged to the service bound as CM720SlaveDeviceProtocolConfigService.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/Slave/CM720/Protocol")]
    public class CM720SlaveDeviceProtocolConfigController
    {   
        [AppResource("CM720SlaveDeviceProtocolConfigService")]
        public ICM720SlaveDeviceProtocolConfigService ProtocolService;
        [AppUri("GetProtocolList")]
        public JArray GetProtocolList()
        {
            return ProtocolService.GetProtocolList();
        }
        /// <summary>
        /// Takes the value as a string parameter and returns the service's token unchanged, with no
        /// check in between.
        /// </summary>
        [AppUri("GetProtocolByValue")]
        public JToken GetProtocolByValue([AppParameter]string param)
        {
            return ProtocolService.GetProtocolByValue(param);
        }
    }
}
