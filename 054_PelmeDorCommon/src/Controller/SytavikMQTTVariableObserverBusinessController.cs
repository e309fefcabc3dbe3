using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 业务模块: changes of the global variables of variables. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Business/Observer/MQTT/Sytavik")]
    public class SytavikMQTTVariableObserverBusinessController
    {
        [AppResource("SytavikMQTTVariableObserverBusinessService")]
        public ISytavikMQTTVariableObserverBusinessService Service;

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            Service.UpdateVariable(param);
        }
    }
}
