using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 业务模块: TSL export of the Sytavik MQTT variables. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Business/MQTT/Sytavik/TSL")]
    public class ExportSytavikMQTTTSLVariableBusinessController
    {
        [AppResource("ExportSytavikMQTTTSLVariableBusinessService")]
        public IExportSytavikMQTTTSLVariableBusinessService Service;

        [AppUri("ExportVariableList")]
        public void ExportVariableList([AppParameter] JToken param)
        {
            Service.ExportVariableList(param);
        }
    }
}
