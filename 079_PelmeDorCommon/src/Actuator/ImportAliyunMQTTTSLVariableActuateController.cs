/*
 * Exposes the route /Actuator/MQTT/Aliyun/ImportVariableList, passes the JSON parameter unchanged
 * to the injected import actuator service, and returns the JArray that service produces to the
 * caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Data.Common;
using System.Data.Linq;


namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/MQTT/Aliyun")]
    public class ImportAliyunMQTTTSLVariableActuateController
    {
        [AppResource("ImportAliyunMQTTTSLVariableActuator")]
        public IImportAliyunMQTTTSLVariableActuator VariableService;

        [AppUri("ImportVariableList")]
        public JArray ImportVariableList([AppParameter]JToken param)
        {
            return VariableService.ImportVariableList(param);
        }
    }
}
