/*
 * Adds an MQTT entry whose data arrives in the parameter itself. AddMQTT copies the parameter,
 * forces Enable to true and shows a translated notice with the entry's name. It then passes
 * ParentId, in a separate object, to DataLinkMQTTAService together with the copy and a null
 * template.
 */
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{

    [AppService(Name = "DataLinkMQTTDService", Type = typeof(IDataLinkMQTTDService))]
    public class DataLinkMQTTDServiceImpl : IDataLinkMQTTDService
    {

        // ---------- 交互对象定义 ----------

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
        public string AddMQTT(JToken param)
        {
            log.Debug("添加MQTT...");

            // 创建结果对象
            string result = null;

            // 创建MQTT json数据
            string parentId = param.Value<string>("ParentId");
            // DeepClone keeps the Enable change below off the caller's token. The copy still
            // carries ParentId and every other field of param.
            JToken mqttJToken = param.DeepClone();
            string name = mqttJToken.Value<string>("Name"); // 提取MQTT名称
            // This is set regardless of any Enable value in param.
            mqttJToken["Enable"] = true; // 固定MQTT可用

            // 显示结果提示
            string tipsFormat = LanguageHelper.Translate("${MQTT.Component.AddMQTT}");
            // Name is argument {0} of the translated format string; a missing Name gives null,
            // which string.Format prints as empty.
            string tips = string.Format(tipsFormat, name);
            LoggerGUI.ShowMessage(tips);

            // 调用MQTT服务添加MQTT
            JToken addMQTTParam = new JObject();
            addMQTTParam["ParentId"] = parentId;
            result = MQTTService.AddMQTT(addMQTTParam, mqttJToken, null);

            // ---------- 添加完成 ----------
            log.Debug("添加完成");

            // 返回结果对象
            return result;
        }

    }

}
