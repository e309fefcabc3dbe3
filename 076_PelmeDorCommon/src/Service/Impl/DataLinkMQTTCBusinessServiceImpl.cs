/*
 * A business-facing entry for adding an MQTT entry by name. It passes the parameter straight to
 * DataLinkMQTTCService and returns that service's result.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTCBusinessService", Type = typeof(IDataLinkMQTTCBusinessService))]
    public class DataLinkMQTTCBusinessServiceImpl : IDataLinkMQTTCBusinessService
    {

        // ---------- 交互对象定义 ----------

        // MQTT服务
        [AppResource("DataLinkMQTTCService")]
        public IDataLinkMQTTCService MQTTService;

        // ---------- 方法定义 ----------

        // 添加MQTT
        public string AddMQTTByName(JToken param)
        {
            // No checks are made here; the parameter reaches DataLinkMQTTCService unchanged.
            return MQTTService.AddMQTTByName(param);
        }        

    }

}
