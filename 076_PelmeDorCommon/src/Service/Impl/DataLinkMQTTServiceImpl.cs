/*
 * A facade over two MQTT services. AddMQTT forwards to DataLinkMQTTBService, which skips disabled
 * entries and fetches a template by type, and DeleteMQTTByParentId forwards to
 * DataLinkMQTTGService. Both pass their arguments unchanged and add no checks of their own.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTService", Type = typeof(IDataLinkMQTTService))]
    public class DataLinkMQTTServiceImpl : IDataLinkMQTTService
    {

        // ---------- 交互对象定义 ----------

        // MQTT业务服务
        [AppResource("DataLinkMQTTBService")]
        public IDataLinkMQTTBService MQTTBService;

        // MQTT业务服务
        [AppResource("DataLinkMQTTGService")]
        public IDataLinkMQTTGService MQTTGService;

        // ---------- 方法定义 ----------
                
        // 添加MQTT
        public string AddMQTT(JToken addMQTTParam, JToken mqttJToken)
        {
            return MQTTBService.AddMQTT(addMQTTParam, mqttJToken);
        }

        // 根据父ID删除MQTT
        public void DeleteMQTTByParentId(string param)
        {
            MQTTGService.DeleteMQTTByParentId(param);
        }
            
    }

}
