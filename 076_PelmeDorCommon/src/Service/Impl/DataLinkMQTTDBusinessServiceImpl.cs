/*
 * A business-facing entry for adding an MQTT entry. It forwards the parameter to
 * DataLinkMQTTDService and returns that service's result unchanged.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTDBusinessService", Type = typeof(IDataLinkMQTTDBusinessService))]
    public class DataLinkMQTTDBusinessServiceImpl : IDataLinkMQTTDBusinessService
    {

        // ---------- 交互对象定义 ----------

        // MQTT服务
        [AppResource("DataLinkMQTTDService")]
        public IDataLinkMQTTDService MQTTService;

        // ---------- 方法定义 ----------

        // 添加MQTT
        public string AddMQTT(JToken param)
        {
            return MQTTService.AddMQTT(param);
        }
        
    }

}
