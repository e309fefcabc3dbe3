/*
 * Adds an MQTT entry, known by name, under a given parent. AddMQTTByName reads ParentId and Name
 * and asks the hardware module for the entry with that name. It then shows a translated notice in
 * the logger GUI and calls DataLinkMQTTAService with a fresh parameter object holding only
 * ParentId, the fetched entry and a null template.
 */
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTCService", Type = typeof(IDataLinkMQTTCService))]
    public class DataLinkMQTTCServiceImpl : IDataLinkMQTTCService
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
        [AppResource("DataLinkMQTTAService")]
        public IDataLinkMQTTAService MQTTService;

        // ---------- 字段定义 ----------

        // 日志实体对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ---------- 方法定义 ----------

        // 添加MQTT
        public string AddMQTTByName(JToken param)
        {
            log.Debug("添加MQTT...");

            // 创建结果对象
            string result = null;

            // 校验参数
            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");

            // 调用硬件配置模块获取MQTT
            log.Debug("调用硬件配置模块获取MQTT");
            // Filled by the Success callback and read after Request returns.
            JToken mqttJToken = null;
            ServerClient
                .CreateRequest("/Hardware/MQTT/GetMQTTByName", name)
                .Success(mqttObject =>
                {
                    log.Debug("硬件配置模块成功获取MQTT");
                    mqttJToken = mqttObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "硬件配置模块未能成功获取MQTT");
                })
                .Request();
            // A failed or non-JToken lookup is only logged: no notice is shown and null is
            // returned.
            if (mqttJToken == null)
            {
                log.Error("无法获取需要添加的MQTT: Name: {0}", name);
            }
            else
            {
                // 显示结果提示
                string tipsFormat = LanguageHelper.Translate("${MQTT.Component.AddMQTT}");
                // The translated text is used as a format string, with the name as argument {0}.
                string tips = string.Format(tipsFormat, name);
                LoggerGUI.ShowMessage(tips);

                // 调用MQTT服务添加服务
                JToken addMQTTParam = new JObject();
                // Only ParentId is copied, so other fields of param are not passed on. The fetched
                // entry goes through unchanged, including any Enable value it carries.
                addMQTTParam["ParentId"] = parentId;
                result = MQTTService.AddMQTT(addMQTTParam, mqttJToken, null);
            }

            // ---------- 添加完成 ----------
            log.Debug("添加完成");

            // 返回结果对象
            return result;
        }

    }

}
