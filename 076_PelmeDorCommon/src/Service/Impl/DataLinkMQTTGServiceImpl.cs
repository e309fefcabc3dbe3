/*
 * Deletes the MQTT data stored under a parent. DeleteMQTTByParentId requests whatever
 * /MQTT/GetMQTTByParentId returns for the parent id. When that result is a JToken, it passes the
 * result to DataLinkMQTTEService in one call.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTGService", Type = typeof(IDataLinkMQTTGService))]
    public class DataLinkMQTTGServiceImpl : IDataLinkMQTTGService
    {

        // ---------- 交互对象定义 ----------

        // 服务客户端 - 事件服务端
        [AppResource]
        public IEventServerClient ServerClient;

        // MQTT服务
        [AppResource("DataLinkMQTTEService")]
        public IDataLinkMQTTEService MQTTService;

        // ---------- 字段定义 ----------

        // 日志实体对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ---------- 方法定义 ----------

        // 根据父ID删除MQTT
        public void DeleteMQTTByParentId(string param)
        {
            log.Debug("删除MQTT...");

            // 调用数据库模块获取需要删除的MQTT
            log.Debug("调用数据库模块获取需要删除的MQTT");
            // Unlike DataLinkMQTTFServiceImpl, this shows no notice in the logger GUI. A null or
            // non-JToken response skips the delete, and nothing is logged beyond the Error
            // callback's message.
            JToken mqttJToken = null;
            ServerClient
                .CreateRequest("/MQTT/GetMQTTByParentId", param)
                .Success(mqttObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的MQTT");
                    mqttJToken = mqttObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的MQTT");
                })
                .Request();

            // 调用MQTT服务删除MQTT
            if (mqttJToken != null) MQTTService.DeleteMQTT(mqttJToken);

            // ---------- 删除完成 ----------
            log.Debug("删除完成");
        }

    }

}
