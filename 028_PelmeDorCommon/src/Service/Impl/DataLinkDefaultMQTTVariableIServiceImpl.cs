/*
 * Sends a single request asking the database to delete a list of default MQTT variables, passing
 * the caller's string through unchanged. Only the database is involved: no memory or global
 * variable is released here, and the outcome is logged but not returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableIService", Type = typeof(IDataLinkDefaultMQTTVariableIService))]
    public class DataLinkDefaultMQTTVariableIServiceImpl : IDataLinkDefaultMQTTVariableIService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 控制发现通信组件，CSS模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除默认MQTT变量列表，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        public void DeleteVariableList(string param)
        {
            log.Debug("删除默认MQTT变量列表...");
            log.Debug("调用数据库模块删除默认MQTT变量列表");
            ServerClient.
                CreateRequest("/MQTT/Default/DeleteVariableList", param).
                Success(_ =>
                {
                    log.Debug("数据库模块成功删除默认MQTT变量列表");
                }).
                Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除默认MQTT变量列表");
                }).
                Request();
            log.Debug("删除完成");
        }
    }
}
