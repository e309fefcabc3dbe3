/*
 * Creates one default MQTT variable in three stages: a database record, then a memory variable,
 * then a global variable entry. The database request gives the new id. Only when that id is
 * non-empty is the memory helper asked for an address. Only when the helper returns an address
 * token does the global helper receive the id, group, name, type, offsets, OPC flag and
 * description. addVariableParam carries the placement (parent, memory block, group) and
 * variableJToken carries the variable's own fields. The database id is returned whenever the first
 * stage produces one, even if a later stage fails; otherwise null is returned.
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
    [AppService(Name = "DataLinkDefaultMQTTVariableAService", Type = typeof(IDataLinkDefaultMQTTVariableAService))]
    public class DataLinkDefaultMQTTVariableAServiceImpl : IDataLinkDefaultMQTTVariableAService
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
        /// 默认MQTT变量的内存变量帮助类，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableMemoryHelper")]
        public IDataLinkDefaultMQTTVariableMemoryHelper MemoryHelper;

        /// <summary>
        /// 默认MQTT变量的全局变量帮助类，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableCALVOMEXHelper")]
        public IDataLinkDefaultMQTTVariableCALVOMEXHelper CALVOMEXHelper;

        /// <summary>
        /// 添加默认MQTT变量，MQTT模块
        /// </summary>
        /// <param name="addVariableParam"></param>
        /// <param name="variableJToken"></param>
        /// <returns></returns>
        public string AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加默认MQTT变量...");
            // 变量Id
            string variableId = null;
            // The translated text is used as a composite format string, and its placeholder is
            // filled with the variable name below.
            string addVariableTipFormat = LanguageHelper.Translate("${MQTT.Default.Component.AddVariable}");
            string parentId = addVariableParam.Value<string>("ParentId");
            // MBlockId is not sent to the database; it becomes the parent of the memory variable.
            string mblockId = addVariableParam.Value<string>("MBlockId");
            string groupId = addVariableParam.Value<string>("GroupId");
            string groupName = addVariableParam.Value<string>("GroupName");
            string name = variableJToken.Value<string>("Name");
            string dataType = variableJToken.Value<string>("DataType");
            string ioType = variableJToken.Value<string>("IOType");
            // Absent keys read as the type's default, so a missing OPC is false and a missing
            // OrderNumber is 0.
            bool opc = variableJToken.Value<bool>("OPC");
            string createTime = variableJToken.Value<string>("CreateTime");
            int orderNumber = variableJToken.Value<int>("OrderNumber");
            string description = variableJToken.Value<string>("Description");
            // A CreateTime supplied by the caller is kept, which lets a batch share one timestamp;
            // otherwise local time is stamped as 17 digits down to milliseconds.
            if (String.IsNullOrEmpty(createTime))
            {
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            string addVariableTip = String.Format(addVariableTipFormat, name);
            LoggerGUI.ShowMessage(addVariableTip);
            log.Debug("调用数据库模块添加默认MQTT变量");
            // GroupId and GroupName are left out of the database request; they go only to the
            // global variable entry.
            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["Name"] = name;
            param["DataType"] = dataType;
            param["IOType"] = ioType;
            param["OPC"] = opc;
            param["CreateTime"] = createTime;
            param["OrderNumber"] = orderNumber;
            param["Description"] = description;
            // variableId is read right after Request() returns, so it holds the new id only if
            // Success has run by then with a string result; a non-string result or an Error leaves
            // it null.
            ServerClient.
                CreateRequest("/MQTT/Default/AddVariable", param).
                Success(variableIdObject =>
                {
                    log.Debug("数据库模块成功添加MQTT变量");
                    variableId = variableIdObject as String;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加MQTT变量");
                }).
                Request();
            // An empty id counts as failure just like null, and then no memory or global variable
            // is made.
            if (String.IsNullOrEmpty(variableId))
            {
                log.Error("无法添加默认MQTT变量");
            }
            else
            {
                log.Debug("添加默认MQTT变量的内存变量");
                JToken variableParam = new JObject();
                variableParam["DataId"] = variableId;
                variableParam["ParentId"] = mblockId;
                variableParam["DataType"] = dataType;
                // The memory helper returns null when the type size, the memory block or the
                // address cannot be obtained.
                JToken addressJToken = MemoryHelper.AddVariable(variableParam);
                if (addressJToken == null)
                {
                    log.Error("无法添加默认MQTT变量的内存变量");
                }
                else
                {
                    // The offsets come from the address token generated by the global variable
                    // module and locate the variable for its global entry.
                    int addrOffset = addressJToken.Value<int>("AddrOffset");
                    int bitOffset = addressJToken.Value<int>("BitOffset");
                    log.Debug("添加默认MQTT变量的全局变量");
                    JToken calvomexVariableParam = new JObject();
                    calvomexVariableParam["DataId"] = variableId;
                    calvomexVariableParam["GroupId"] = groupId;
                    calvomexVariableParam["GroupName"] = groupName;
                    calvomexVariableParam["Name"] = name;
                    calvomexVariableParam["DataType"] = dataType;
                    calvomexVariableParam["AddrOffset"] = addrOffset;
                    calvomexVariableParam["BitOffset"] = bitOffset;
                    calvomexVariableParam["OPC"] = opc;
                    calvomexVariableParam["Description"] = description;
                    // The global helper's result is not checked, so the id is still returned if
                    // this step fails.
                    CALVOMEXHelper.AddVariable(calvomexVariableParam);
                }
            }
            log.Debug("添加完成");
            return variableId;
        }
    }
}
