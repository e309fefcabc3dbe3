/*
 * Deletes one MQTT entry given as a string key. DeleteMQTT fetches the stored entry through the
 * /MQTT/GetMQTT request and shows a translated notice with its name in the logger GUI. It then
 * passes the whole fetched entry, not the key, to DataLinkMQTTEService.
 */
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTFService", Type = typeof(IDataLinkMQTTFService))]
    public class DataLinkMQTTFServiceImpl : IDataLinkMQTTFService
    {

        // ---------- 交互对象定义 ----------

        // 服务客户端 - 事件服务端
        [AppResource]
        public IEventServerClient ServerClient;

        // 语言帮助器
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // 日志GUI
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        // MQTT服务
        [AppResource("DataLinkMQTTEService")]
        public IDataLinkMQTTEService MQTTService;

        // ---------- 字段定义 ----------

        // 日志实体对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ---------- 方法定义 ----------

        // 删除MQTT
        public void DeleteMQTT(string param)
        {
            log.Debug("删除MQTT...");

            // 调用数据库模块获取需要删除的MQTT
            log.Debug("调用数据库模块获取需要删除的MQTT");
            // Set by the Success callback and read once Request returns.
            JToken mqttJToken = null;
            ServerClient
                .CreateRequest("/MQTT/GetMQTT", param)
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
            // When the lookup fails or returns no JToken, the call only logs an error. Nothing is
            // deleted, and callers get no signal because the method returns void.
            if (mqttJToken == null)
            {
                log.Error("无法获取需要删除的MQTT");
            }
            else
            {
                // 显示结果提示
                string name = mqttJToken.Value<string>("Name");
                // The notice is shown before the delete call, so it appears even if that call
                // later fails.
                string tipsFormat = LanguageHelper.Translate("${MQTT.Component.DeleteMQTT}");
                string tips = string.Format(tipsFormat, name);
                LoggerGUI.ShowMessage(tips);

                // 调用MQTT服务删除MQTT
                MQTTService.DeleteMQTT(mqttJToken);
            }

            // ---------- 删除完成 ----------
            log.Debug("删除完成");
        }

    }

}
