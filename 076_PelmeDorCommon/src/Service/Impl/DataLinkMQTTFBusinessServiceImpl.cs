/*
 * A business-facing entry for deleting an MQTT entry. It forwards the string key to
 * DataLinkMQTTFService, which looks the entry up and deletes it.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTFBusinessService", Type = typeof(IDataLinkMQTTFBusinessService))]
    public class DataLinkMQTTFBusinessServiceImpl : IDataLinkMQTTFBusinessService
    {

        // ---------- 交互对象定义 ----------

        // MQTT服务
        [AppResource("DataLinkMQTTFService")]
        public IDataLinkMQTTFService MQTTService;

        // ---------- 方法定义 ----------

        // 删除MQTT
        public void DeleteMQTT(string param)
        {
            MQTTService.DeleteMQTT(param);
        }

    }

}
