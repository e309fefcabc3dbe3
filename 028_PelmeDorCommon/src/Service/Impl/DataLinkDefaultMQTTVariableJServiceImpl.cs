using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Service J is a front for list operations where the parent data is already resolved and
    /// deletion covers the database alone.
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTVariableJService", Type = typeof(IDataLinkDefaultMQTTVariableJService))]
    public class DataLinkDefaultMQTTVariableJServiceImpl : IDataLinkDefaultMQTTVariableJService
    {
        /// <summary>
        /// 默认MQTT变量服务类D，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableDService")]
        public IDataLinkDefaultMQTTVariableDService VariableDService;

        /// <summary>
        /// 默认MQTT变量服务类I，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableIService")]
        public IDataLinkDefaultMQTTVariableIService VariableIService;

        /// <summary>
        /// 添加默认MQTT变量列表，MQTT模块
        /// </summary>
        /// <param name="addVariableListParam"></param>
        /// <param name="variableJArray"></param>
        public void AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            // No topic lookup and no returned Ids; see service D.
            VariableDService.AddVariableList(addVariableListParam, variableJArray);
        }

        /// <summary>
        /// 删除默认MQTT变量列表，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        public void DeleteVariableList(string param)
        {
            // Clears only database records, unlike service K's list delete, which also frees
            // memory and global variable entries.
            VariableIService.DeleteVariableList(param);
        }
    }
}
