/*
 * Deletes one default MQTT variable given its record, which supplies Id and Name. A translated
 * notice with the name is shown, the global and memory parts are released through the E service,
 * and then the database is asked to delete the record by id. The release runs before the database
 * call and does not depend on it, so a failed database delete leaves a record whose runtime parts
 * are already gone.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableFService", Type = typeof(IDataLinkDefaultMQTTVariableFService))]
    public class DataLinkDefaultMQTTVariableFServiceImpl : IDataLinkDefaultMQTTVariableFService
{
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 控制发现通信组件，CSS模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言相关方法，语言支持模块
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 显示日志信息，日志信息模块
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        /// <summary>
        /// 默认MQTT变量服务类E，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableEService")]
        public IDataLinkDefaultMQTTVariableEService VariableService;

        /// <summary>
        /// 删除默认MQTT变量，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        public void DeleteVariable(JToken param)
        {
            log.Debug("删除默认MQTT变量...");
            string deleteVariableTipFormat = LanguageHelper.Translate("${MQTT.Default.Component.DeleteVariable}");
            string variableId = param.Value<string>("Id");
            string variableName = param.Value<string>("Name");
            // Name is used only for the notice and is not needed for the deletion.
            LoggerGUI.ShowMessage(String.Format(deleteVariableTipFormat, variableName));
            VariableService.ClearVariable(param);
            log.Debug("调用数据库模块删除默认MQTT变量");
            // Only the id string is sent, not the whole record; the outcome is logged and not
            // reported to the caller.
            ServerClient.
                CreateRequest("/MQTT/Default/DeleteVariable", variableId).
                Success(_ =>
                {
                    log.Debug("数据库模块成功删除默认MQTT变量");
                }).
                Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除默认MQTT变量");
                }).
                Request();
            log.Debug("删除完成");
        }
    }
}
