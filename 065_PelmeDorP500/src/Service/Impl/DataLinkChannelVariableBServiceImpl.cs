/*
 * Adds a channel variable whose type details come from configuration rather than from the caller.
 * It queries /Config/Channel/GetVariable with the parent's module, IO and channel type plus the
 * entry's TabName, then takes PreName, DataType and OrderNumber from the result. Fresh parameter
 * objects go to DataLinkChannelVariableAService, which stores the variable and its global
 * variable. The method returns that service's id, or null when the lookup yields nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelVariableBService", Type = typeof(IDataLinkChannelVariableBService))]
    public class DataLinkChannelVariableBServiceImpl : IDataLinkChannelVariableBService
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Resolved by the name DataLinkChannelVariableAService, which must match the AppService
        /// registration on that class.
        /// </summary>
        [AppResource("DataLinkChannelVariableAService")]
        public IDataLinkChannelVariableAService VariableService;

        /// <summary>
        /// 添加通道变量
        /// </summary>
        /// <param name="addVariableParam">json对象，添加通道变量所需的参数，参见response.json</param>
        /// <param name="variableJToken">json对象，要添加的通道变量信息，参见response.json</param>
        /// <returns>通道变量ID</returns>
        public string AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加通道变量...");

            string variableId = null;

            string parentId = addVariableParam.Value<string>("ParentId");
            string moduleType = addVariableParam.Value<string>("ModuleType");
            string ioType = addVariableParam.Value<string>("IOType");
            string channelType = addVariableParam.Value<string>("ChannelType");
            string parentName = addVariableParam.Value<string>("ParentName");
            string parentDescription = addVariableParam.Value<string>("ParentDescription");
            string gGroupId = addVariableParam.Value<string>("GGroupId");
            string gGroupName = addVariableParam.Value<string>("GGroupName");
            // Only TabName and OPC are read from the entry. Any PreName, DataType or OrderNumber
            // it carries are ignored in favour of the configured ones.
            string tabName = variableJToken.Value<string>("TabName");
            bool   opc = variableJToken.Value<bool>("OPC");

            log.Debug("调用配置模块获取通道变量");

            JToken queryVariableJToken = null;

            // ModuleType, IOType, ChannelType and TabName together select one variable definition
            // from configuration.
            JToken variableJToken2 = new JObject();
            variableJToken2["ModuleType"] = moduleType;
            variableJToken2["IOType"] = ioType;
            variableJToken2["ChannelType"] = channelType;
            variableJToken2["TabName"] = tabName;

            ServerClient.CreateRequest("/Config/Channel/GetVariable", variableJToken2)
                .Success((variableObject2) =>
                {
                    log.Debug("配置模块成功获取通道变量");

                    // A result that is not a JToken leaves queryVariableJToken null, and the check
                    // below treats that like a failed request.
                    queryVariableJToken = variableObject2 as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取通道变量");
                })
                .Request();

            if (queryVariableJToken == null)
            {
                log.Error("无法获取通道变量");

                log.Debug("添加完成");

                return variableId;
            }

            string preName = queryVariableJToken.Value<string>("PreName");
            string dataType = queryVariableJToken.Value<string>("DataType");
            int orderNumber = queryVariableJToken.Value<int>("OrderNumber");

            // New objects are built instead of passing the inputs on, so only the keys the A
            // service reads are forwarded and the inputs stay unchanged.
            JToken addVariableParam2 = new JObject();
            addVariableParam2["ParentId"] = parentId;
            addVariableParam2["ParentName"] = parentName;
            addVariableParam2["ParentDescription"] = parentDescription;
            addVariableParam2["GGroupId"] = gGroupId;
            addVariableParam2["GGroupName"] = gGroupName;
            
            JToken variableJToken3 = new JObject();
            variableJToken3["TabName"] = tabName;
            variableJToken3["PreName"] = preName;
            variableJToken3["DataType"] = dataType;
            variableJToken3["OPC"] = opc;
            variableJToken3["OrderNumber"] = orderNumber;
            
            // This is null if the A service could not store the variable.
            variableId = VariableService.AddVariable(addVariableParam2, variableJToken3);
            
            log.Debug("添加完成");

            return variableId;
        }
    }
}
