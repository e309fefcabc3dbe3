/*
 * Adds one system variable in two steps. It reads the ParentId and group fields from the first
 * token and the variable's own fields from the second, then sends a database add request. Only
 * when that request yields a non-empty Id does it pass the same fields, with that Id, to the
 * global variable helper. The caller gets that Id, or null when the database step gave none.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量A服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableAService",
        Type = typeof(IDataLinkSystemVariableAService)
    )]
    public class DataLinkSystemVariableAServiceImpl : IDataLinkSystemVariableAService {

        /// <summary>
        /// 日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 多语言助手
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 数据链接层系统变量全局变量管理助手
        /// </summary>
        [AppResource("DataLinkSystemVariableCALVOMEXHelper")]
        public IDataLinkSystemVariableCALVOMEXHelper CALVOMEXHelper;


        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="addVariableParam">添加变量参数</param>
        /// <param name="variableJToken">变量JToken</param>
        /// <returns>变量Id</returns>
        public string AddVariable(
            JToken addVariableParam,
            JToken variableJToken
        ) {
            log.Debug("添加系统变量...");

            // Stays null unless the Success callback below has run by the time Request() returns,
            // and the check after the request relies on that.
            string variableId = null;

            string parentId = addVariableParam.Value<string>("ParentId");
            // The group fields are read from "GGroupId" and "GGroupName" in the add parameter and
            // are sent only to the global variable step, not to the database.
            string groupId = addVariableParam.Value<string>("GGroupId");
            string groupName = addVariableParam.Value<string>("GGroupName");
            string name = variableJToken.Value<string>("Name");
            string dataType = variableJToken.Value<string>("DataType");
            string storageArea = variableJToken.Value<string>("StorageArea");
            // With Newtonsoft's Value<T>, a missing AddrOffset, BitOffset, OPC or OrderNumber
            // reads as the type's default (0 or false) rather than failing.
            int addrOffset = variableJToken.Value<int>("AddrOffset");
            int bitOffset = variableJToken.Value<int>("BitOffset");
            bool opc = variableJToken.Value<bool>("OPC");
            string defaultValue = variableJToken.Value<string>("DefaultValue");
            string createTime = variableJToken.Value<string>("CreateTime");
            // A caller-supplied CreateTime is kept, which lets the list service give a whole batch
            // one shared value; otherwise the local time is stamped as a 17-digit string down to
            // milliseconds.
            if (string.IsNullOrEmpty(createTime)) {
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            int orderNumber = variableJToken.Value<int>("OrderNumber");
            string description = variableJToken.Value<string>("Description");
            if (!string.IsNullOrEmpty(description)) {
                // Only a value wrapped as "${...}" is sent for translation: "${SomeKey}" is
                // translated, while "Pump speed" is kept as written. A null or empty description
                // skips both checks.
                if (description.StartsWith("${") && description.EndsWith("}")) {
                    description = LanguageHelper.Translate(description);
                }
            }


            log.Debug("调用数据库模块添加系统变量");
            // A fresh payload means only the fields listed below reach the database module, and
            // the group fields are not among them.
            JToken addVariableJToken = new JObject();
            addVariableJToken["ParentId"] = parentId;
            addVariableJToken["Name"] = name;
            addVariableJToken["DataType"] = dataType;
            addVariableJToken["StorageArea"] = storageArea;
            addVariableJToken["AddrOffset"] = addrOffset;
            addVariableJToken["BitOffset"] = bitOffset;
            addVariableJToken["OPC"] = opc;
            addVariableJToken["DefaultValue"] = defaultValue;
            addVariableJToken["CreateTime"] = createTime;
            addVariableJToken["OrderNumber"] = orderNumber;
            addVariableJToken["Description"] = description;
            ServerClient
                .CreateRequest(
                    "/System/AddVariable",
                    addVariableJToken
                )
                .Success(
                    delegate(object variableIdObject) {
                        log.Debug("数据库模块成功添加系统变量");
                        // A result that is not a string leaves variableId null, which is then
                        // handled as a failed add.
                        variableId = variableIdObject as string;
                    }
                )
                .Error(
                    delegate(Exception ex) {
                        // The error is only logged, so the method still returns normally, with a
                        // null Id.
                        log.Error(ex, "数据库模块未能成功添加系统变量");
                    }
                )
                .Request();
            // The global variable entry is keyed by DataId, the new database Id, so it is only
            // created once that Id exists.
            if (string.IsNullOrEmpty(variableId)) {
                log.Error("无法添加系统变量");
            } else {
                log.Debug("添加系统变量的全局变量");
                JToken addVariableGVParam = new JObject();
                addVariableGVParam["DataId"] = variableId;
                addVariableGVParam["GroupId"] = groupId;
                addVariableGVParam["GroupName"] = groupName;
                addVariableGVParam["Name"] = name;
                addVariableGVParam["DataType"] = dataType;
                addVariableGVParam["StorageArea"] = storageArea;
                addVariableGVParam["AddrOffset"] = addrOffset;
                addVariableGVParam["BitOffset"] = bitOffset;
                addVariableGVParam["OPC"] = opc;
                addVariableGVParam["DefaultValue"] = defaultValue;
                addVariableGVParam["Description"] = description;
                CALVOMEXHelper.AddVariable(addVariableGVParam);
            }

            log.Debug("添加完成");
            return variableId;
        }

    }
}
