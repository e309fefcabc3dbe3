/*
 * Adds an MQTT entry after looking up its template by type. AddMQTT skips disabled entries and
 * fetches the template for MQTTType from the hardware module. It then hands the parameters, the
 * entry and the template to DataLinkMQTTAService and returns that service's result.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTBService", Type = typeof(IDataLinkMQTTBService))]
    public class DataLinkMQTTBServiceImpl : IDataLinkMQTTBService
    {

        // ---------- 交互对象定义 ----------

        // 服务客户端 - 事件服务端
        [AppResource]
        public IEventServerClient ServerClient;

        // MQTT服务
        [AppResource("DataLinkMQTTAService")]
        public IDataLinkMQTTAService MQTTService;

        // ---------- 字段定义 ----------

        // 日志实体对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ---------- 方法定义 ----------

        // 添加MQTT
        public string AddMQTT(JToken addMQTTParam, JToken mqttJToken)
        {            
            // ---------- 添加MQTT ----------
            log.Debug("添加MQTT...");

            // 创建结果对象
            string result = null;

            // 校验参数
            string mqttType = mqttJToken.Value<string>("MQTTType");
            // MQTTType is read before the Enable check but is used only for the template lookup.
            bool enable = mqttJToken.Value<bool>("Enable");
            // A false Enable ends the call early with a null result, and nothing is fetched or
            // added.
            if (!enable)
            {
                log.Debug("添加完成");
                return result;
            }

            // 调用硬件配置模块获取MQTT模板
            log.Debug("调用硬件配置模块获取MQTT模板");
            // This stays null if the request fails or the response is not a JToken. AddMQTT below
            // is still called in that case, with a null template.
            JToken mqttTemplateJToken = null;
            ServerClient
                .CreateRequest("/Hardware/MQTT/GetMQTTByType", mqttType)
                .Success(mqttTemplateObject =>
                {
                    log.Debug("硬件配置模块成功获取MQTT模板");
                    mqttTemplateJToken = mqttTemplateObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件配置模块未能成功获取MQTT模板");
                })
                .Request();

            // 调用MQTT服务添加MQTT
            result = MQTTService.AddMQTT(addMQTTParam, mqttJToken, mqttTemplateJToken);                

            // ---------- 添加完成 ----------
            log.Debug("添加完成");

            // 返回结果对象
            return result;
        }
        
    }

}
