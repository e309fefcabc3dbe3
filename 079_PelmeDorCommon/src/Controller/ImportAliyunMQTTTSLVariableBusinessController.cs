/*
 * Serves /Business/MQTT/Aliyun/TSL/ImportVariableList by handing the JSON parameter unchanged to
 * the business import service and returning the JArray that service produces.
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
    public class ImportAliyunMQTTTSLVariableBusinessController
    {
        [AppResource("ImportAliyunMQTTTSLVariableBusinessService")]
        public IImportAliyunMQTTTSLVariableBusinessService VariableService;

        [AppUri("ImportVariableList")]
        public JArray ImportVariableList([AppParameter]JToken param)
        {
            return VariableService.ImportVariableList(param);
        }
    }
}
