/*
 * Serves /Business/MQTT/Aliyun/TSL/ExportVariableList, the route the export actuator calls, by
 * handing the JSON parameter unchanged to the business export service and returning nothing.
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
    [AppController("/Business/MQTT/Aliyun/TSL")]
    public class ExportAliyunMQTTTSLVariableBusinessController
    {
        [AppResource("ExportAliyunMQTTTSLVariableBusinessService")]
        public IExportAliyunMQTTTSLVariableBusinessService VariableService;

        [AppUri("ExportVariableList")]
        public void ExportVariableList([AppParameter]JToken param)
        {
            VariableService.ExportVariableList(param);
        }
    }
}
