/*
 * Exposes the route /Actuator/MQTT/Aliyun/ExportVariableList and hands the request's JSON
 * parameter, unchanged, to the injected export actuator service, which runs the export and returns
 * nothing to the caller.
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
    public class ExportAliyunMQTTTSLVariableActuateController
    {
        [AppResource("ExportAliyunMQTTTSLVariableActuator")]
        public IExportAliyunMQTTTSLVariableActuator VariableService;

        [AppUri("ExportVariableList")]
        public void ExportVariableList([AppParameter]JToken param)
        {
            VariableService.ExportVariableList(param);
        }
    }
}
