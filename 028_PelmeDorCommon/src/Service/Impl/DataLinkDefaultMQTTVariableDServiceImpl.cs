/*
 * Adds a list of default MQTT variables using a placement object the caller has already built.
 * Each item is passed to the A service with an order number counting from 0 in list order. Unlike
 * the C service, this one does no topic lookup and sets no shared creation time, and it discards
 * the ids the A service returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableDService", Type = typeof(IDataLinkDefaultMQTTVariableDService))]
    public class DataLinkDefaultMQTTVariableDServiceImpl : IDataLinkDefaultMQTTVariableDService
{
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 控制发现通信组件，CSS模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 默认MQTT变量服务类A，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableAService")]
        public IDataLinkDefaultMQTTVariableAService VariableService;

        /// <summary>
        /// 添加默认MQTT变量列表，MQTT模块
        /// </summary>
        /// <param name="addVariableListParam"></param>
        /// <param name="variableJArray"></param>
        public void AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            log.Debug("添加默认MQTT变量列表...");
            if (variableJArray != null && variableJArray.Count >= 1)
            {
                int orderNumber = 0;
                foreach (JToken variableJToken in variableJArray)
                {
                    // This overwrites any OrderNumber the item carried and modifies the caller's
                    // token in place; items without a CreateTime each get the current time from
                    // the A service.
                    variableJToken["OrderNumber"] = orderNumber++;
                    VariableService.AddVariable(addVariableListParam, variableJToken);
                }
            }
            log.Debug("添加完成");
        }
    }
}
