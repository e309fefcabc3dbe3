/*
 * Acts as a single entry point for default MQTT variables and forwards each call to one service:
 * single add to B, list add to C, single delete to G and list delete to H. The add paths look up
 * the parent's publish topic and create database, memory and global entries. The delete paths
 * fetch each record by id and release its memory and global entries before deleting it from the
 * database. The return values of B and C pass straight through, so a null means nothing was added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableKService", Type = typeof(IDataLinkDefaultMQTTVariableKService))]
    public class DataLinkDefaultMQTTVariableKServiceImpl : IDataLinkDefaultMQTTVariableKService
    {
        /// <summary>
        /// 默认MQTT变量服务类B，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableBService")]
        public IDataLinkDefaultMQTTVariableBService VariableBService;

        /// <summary>
        /// 默认MQTT变量服务类C，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableCService")]
        public IDataLinkDefaultMQTTVariableCService VariableCService;

        /// <summary>
        /// 默认MQTT变量服务类G，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableGService")]
        public IDataLinkDefaultMQTTVariableGService VariableGService;

        /// <summary>
        /// 默认MQTT变量服务类H，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableHService")]
        public IDataLinkDefaultMQTTVariableHService VariableHService;

        /// <summary>
        /// 添加默认MQTT变量，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AddVariable(JToken param)
        {
            return VariableBService.AddVariable(param);
        }

        /// <summary>
        /// 添加默认MQTT变量列表，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JArray AddVariableList(JToken param)
        {
            return VariableCService.AddVariableList(param);
        }

        /// <summary>
        /// 删除默认MQTT变量，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        public void DeleteVariable(string param)
        {
            VariableGService.DeleteVariable(param);
        }

        /// <summary>
        /// 删除默认MQTT变量列表，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        public void DeleteVariableList(JArray param)
        {
            VariableHService.DeleteVariableList(param);
        }
    }
}
