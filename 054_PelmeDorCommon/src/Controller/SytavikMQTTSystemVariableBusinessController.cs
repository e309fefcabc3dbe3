using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 业务模块: Sytavik MQTT system variables. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Business/MQTT/Sytavik/System")]
    public class SytavikMQTTSystemVariableBusinessController
    {
        [AppResource("SytavikMQTTSystemVariableBusinessService")]
        public ISytavikMQTTSystemVariableBusinessService Service;

        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JToken param)
        {
            Service.UpdateVariableList(param);
        }
    }
}
