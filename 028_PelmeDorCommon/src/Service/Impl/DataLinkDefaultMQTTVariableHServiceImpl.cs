/*
 * Deletes a list of default MQTT variables whose ids are given in a JArray. Each id is handled
 * separately through the G service, so every variable is fetched, released and deleted on its own.
 * A logged failure for one id does not stop the rest.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableHService", Type = typeof(IDataLinkDefaultMQTTVariableHService))]
    public class DataLinkDefaultMQTTVariableHServiceImpl : IDataLinkDefaultMQTTVariableHService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 默认MQTT变量服务类G，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableGService")]
        public IDataLinkDefaultMQTTVariableGService VariableService;

        /// <summary>
        /// 删除默认MQTT变量列表，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        public void DeleteVariableList(JArray param)
        {
            log.Debug("删除默认MQTT变量列表...");
            if (param != null && param.Count >= 1)
            {
                // The array is converted to strings before the loop; a null or empty array does
                // nothing.
                List<string> variableIdList = param.ToObject<List<string>>();
                if (variableIdList != null && variableIdList.Count >= 1)
                {
                    foreach (string variableId in variableIdList)
                    {
                        VariableService.DeleteVariable(variableId);
                    }
                }
            }
            log.Debug("删除完成");
        }
    }
}
