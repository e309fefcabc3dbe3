/*
 * Adds one default MQTT variable from a flat parameter object. It first looks up the publish topic
 * of the variable's parent and then hands off to the A service. The topic supplies the memory
 * block id and the group id and name, which are packed with the parent id into the placement
 * object; the variable's own fields go into a second object. No CreateTime is passed, so the A
 * service stamps the current time, and OrderNumber is fixed at 0. The id from the A service is
 * returned, or null when no topic is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableBService", Type = typeof(IDataLinkDefaultMQTTVariableBService))]
    public class DataLinkDefaultMQTTVariableBServiceImpl : IDataLinkDefaultMQTTVariableBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 控制发现通信组件，CSS模块
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 默认MQTT发布主题帮助类，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTPUBTopicHelper")]
        public IDataLinkDefaultMQTTPUBTopicHelper TopicHelper;

        /// <summary>
        /// 默认MQTT变量服务类A，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableAService")]
        public IDataLinkDefaultMQTTVariableAService VariableService;

        /// <summary>
        /// 添加默认MQTT变量，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AddVariable(JToken param)
        {
            log.Debug("添加默认MQTT变量...");
            // 变量Id
            string variableId = null;
            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");
            string dataType = param.Value<string>("DataType");
            string ioType = param.Value<string>("IOType");
            bool opc = param.Value<bool>("OPC");
            string description = param.Value<string>("Description");
            // The parent id selects the publish topic; a null result stops the add before any
            // database call is made.
            JToken topicJToken = TopicHelper.GetTopic(parentId);
            if (topicJToken == null)
            {
                log.Error("无法获取需要添加默认MQTT变量的默认MQTT发布主题");
            }
            else
            {
                string blockId = topicJToken.Value<string>("BlockId");
                string groupId = topicJToken.Value<string>("GroupId");
                string groupName = topicJToken.Value<string>("GroupName");
                JToken variableParam = new JObject();
                variableParam["ParentId"] = parentId;
                // The topic's BlockId is stored under the key MBlockId, which is the name the A
                // service reads.
                variableParam["MBlockId"] = blockId;
                variableParam["GroupId"] = groupId;
                variableParam["GroupName"] = groupName;
                JToken variableJToken = new JObject();
                variableJToken["Name"] = name;
                variableJToken["DataType"] = dataType;
                variableJToken["IOType"] = ioType;
                variableJToken["OPC"] = opc;
                // A single add always takes order 0; only list adds number their items.
                variableJToken["OrderNumber"] = 0;
                variableJToken["Description"] = description;
                variableId = VariableService.AddVariable(variableParam, variableJToken);
            }
            log.Debug("添加完成");
            return variableId;
        }
    }
}
