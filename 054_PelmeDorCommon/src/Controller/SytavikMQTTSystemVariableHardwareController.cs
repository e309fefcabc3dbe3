/*
 * Serves the hardware-facing list of system variables under the /Hardware/MQTT/Sytavik/System
 * path; it takes no parameter and returns the service's array as it is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System.Net.WebSockets;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Hardware/MQTT/Sytavik/System")]
    public class SytavikMQTTSystemVariableHardwareController
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("SytavikMQTTSystemVariableHardwareService")]
        public ISytavikMQTTSystemVariableHardwareService VariableService;

        [AppUri("GetVariableList")]
        public JArray GetVariableList()
        {
            return VariableService.GetVariableList();
        }

    }
}
