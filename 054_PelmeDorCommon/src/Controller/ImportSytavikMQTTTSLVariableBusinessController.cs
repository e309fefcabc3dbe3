using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 业务模块: TSL import of the Sytavik MQTT variables. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Business/MQTT/Sytavik/TSL")]
    public class ImportSytavikMQTTTSLVariableBusinessController
    {
        [AppResource("ImportSytavikMQTTTSLVariableBusinessService")]
        public IImportSytavikMQTTTSLVariableBusinessService Service;

        [AppUri("ImportVariableList")]
        public JToken ImportVariableList([AppParameter] JToken param)
        {
            return Service.ImportVariableList(param);
        }
    }
}
