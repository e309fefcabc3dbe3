/*
 * Deletes one default MQTT variable given only its id. The full record is fetched from the
 * database first, because the F service works from the record rather than from the bare id. When
 * the fetch fails or the reply is not a JToken, nothing is released or deleted.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableGService", Type = typeof(IDataLinkDefaultMQTTVariableGService))]
    public class DataLinkDefaultMQTTVariableGServiceImpl : IDataLinkDefaultMQTTVariableGService
{
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 控制发现通信组件，CSS模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 默认MQTT变量服务类F，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableFService")]
        public IDataLinkDefaultMQTTVariableFService VariableService;

        /// <summary>
        /// 删除默认MQTT变量，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        public void DeleteVariable(string param)
        {
            log.Debug("删除默认MQTT变量...");
            {
                log.Debug("调用数据库模块获取需要删除的默认MQTT变量");
                JToken variableJToken = null;
                // The record is read right after Request() returns, so it is set only if Success
                // has run by then with a JToken result.
                ServerClient.
                    CreateRequest("/MQTT/Default/GetVariable", param).
                    Success(variableObject =>
                    {
                        log.Debug("数据库模块成功获取需要删除的默认MQTT变量");
                        variableJToken = variableObject as JToken;
                    }).
                    Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的默认MQTT变量");
                    }).
                    Request();
                if (variableJToken == null)
                {
                    log.Error("无法获取需要删除的默认MQTT变量");
                }
                else
                {
                    // The fetched record supplies the Id and Name that the F service reads.
                    VariableService.DeleteVariable(variableJToken);
                }
            }
            log.Debug("删除完成");
        }
    }
}
