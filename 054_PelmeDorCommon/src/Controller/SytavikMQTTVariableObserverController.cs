using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 数据库模块: variables changed through their global variables. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Observer/MQTT/Sytavik")]
    public class SytavikMQTTVariableObserverController
    {
        [AppResource("SytavikMQTTVariableObserverService")]
        public ISytavikMQTTVariableObserverService Service;

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            Service.UpdateVariable(param);
        }
    }
}
