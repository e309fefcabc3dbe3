/*
 * Keeps a parent's MQTT system variables in step across a database module, a global variable
 * module and a business module by sending named requests through ServerClient. Each remote call
 * follows one pattern: build a payload, store the result or a success flag in a local inside the
 * Success callback, log inside the Error callback, then check that local after Request() returns
 * and throw NullReferenceException where the step is required. AddVariableList builds a full list
 * from a template and calls AddVariable for each entry, and UpdateVariableList calls
 * UpdateVariable for each item. RefreshVariableList resolves the parent's global variable group,
 * clears the parent's variables through ClearVariableList, then rebuilds them through
 * AddVariableList.
 */
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// MQTT系统-变量
    /// </summary>
    [AppService(Name = "DataLinkSytavikMQTTSystemVariableService", Type = typeof(IDataLinkSytavikMQTTSystemVariableService))]
    public class DataLinkSytavikMQTTSystemVariableServiceImpl : IDataLinkSytavikMQTTSystemVariableService
    {
        /// <summary>
        /// 服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加系统变量
        /// </summary>
        /// <param name="addVariableParam">参数输入</param>
        /// <param name="variableJToken">添加的数据</param>
        /// <returns></returns>
        public string AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加示例MQTT系统变量...");

            #region 参数输入

            // Only ParentId is read from the first argument; everything else about the new
            // variable comes from variableJToken.
            string parentId = addVariableParam.Value<string>("ParentId");

            #endregion

            #region 添加的数据

            string name = variableJToken.Value<string>("Name");
            string dataType = variableJToken.Value<string>("DataType");
            string qoS = variableJToken.Value<string>("QoS");
            bool opc = variableJToken.Value<bool>("OPC");
            int interval = variableJToken.Value<int>("Interval");
            bool history = variableJToken.Value<bool>("History");
            bool retain = variableJToken.Value<bool>("Retain");
            bool enable = variableJToken.Value<bool>("Enable");
            int orderNumber = variableJToken.Value<int>("OrderNumber");
            string description = variableJToken.Value<string>("Description");

            #endregion

            log.Debug("调用全局变量模块获取全局变量");
            // The global variable module is asked for a variable with the same name; a failed or
            // empty lookup is only logged, and the input values are then kept.
            JToken gVariableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableByName", name).Success(gVariableObject =>
            {
                log.Debug("全局变量模块成功获取全局变量");
                gVariableJToken = gVariableObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "全局变量模块未能成功获取全局变量");
            }).Request();
            // A found global variable overrides the input OPC and Description: input OPC false
            // with a global OPC true sends OPC true to the database module.
            if (gVariableJToken != null)
            {
                opc = gVariableJToken.Value<bool>("OPC");
                description = gVariableJToken.Value<string>("Description");
            }

            log.Debug("调用数据库模块添加示例MQTT系统变量");
            string variableId = null;
            // The payload lists each field by name, so any other key present in variableJToken is
            // not sent.
            JToken serverVariableParam = new JObject();
            serverVariableParam["ParentId"] = parentId;
            serverVariableParam["Name"] = name;
            serverVariableParam["DataType"] = dataType;
            serverVariableParam["QoS"] = qoS;
            serverVariableParam["OPC"] = opc;
            serverVariableParam["Retain"] = retain;
            serverVariableParam["Interval"] = interval;
            serverVariableParam["History"] = history;
            serverVariableParam["Enable"] = enable;
            serverVariableParam["OrderNumber"] = orderNumber;
            serverVariableParam["Description"] = description;
            ServerClient.CreateRequest("/MQTT/Sytavik/System/AddVariable", serverVariableParam).Success(variableIdObject =>
            {
                log.Debug("数据库模块成功添加示例MQTT系统变量");
                variableId = variableIdObject as string;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功添加示例MQTT系统变量");
            }).Request();
            // A null or empty id, whether from an Error callback or from a reply that is not a
            // string, counts as failure and throws, so a caller such as AddVariableList stops at
            // the first failed add.
            if (variableId == null || variableId.Length < 1)
            {
                throw new NullReferenceException("无法添加示例MQTT系统变量");
            }
            log.Debug("添加完成");
            return variableId;
        }

        /// <summary>
        /// 添加系统变量列表
        /// </summary>
        /// <param name="addVariableListParam">参数输入</param>
        /// <param name="variableJArray">添加的数据</param>
        /// <param name="variableTemplateJArray">MQTT模板变量列表</param>
        public void AddVariableList(JToken addVariableListParam, JArray variableJArray, JArray variableTemplateJArray)
        {
            log.Debug("添加MQTT系统变量列表...");

            #region 参数输入

            string parentId = addVariableListParam.Value<string>("ParentId");

            #endregion

            #region 添加的数据

            // A null or empty template list adds nothing; the template, not variableJArray,
            // decides which variables are created and in what order.
            if (variableTemplateJArray != null && variableTemplateJArray.Count > 0)
            {
                JToken addVariableParam = new JObject();
                addVariableParam["ParentId"] = parentId;
                // Order numbers follow template position: for templates A, B, C and a selection
                // holding only C, A gets 0 and B gets 1 as disabled template copies, and C gets 2
                // as an enabled copy of the selected entry.
                int orderNumber = 0;
                foreach (JToken variableTemplateJToken in variableTemplateJArray)
                {
                    string variableTemplateName = variableTemplateJToken.Value<string>("Name");

                    JToken variableJToken = null;
                    if (variableJArray != null && variableJArray.Count > 0)
                    {
                        // The first selected entry whose Name equals the template name is used;
                        // selected entries with no matching template are never added.
                        foreach (JToken selectVariableJToken in variableJArray)
                        {
                            string selectVariableName = selectVariableJToken.Value<string>("Name");
                            if (selectVariableName == variableTemplateName)
                            {
                                // Cloning keeps the Enable and OrderNumber writes out of the
                                // caller's array.
                                variableJToken = selectVariableJToken.DeepClone();
                                variableJToken["Enable"] = true;
                                break;
                            }
                        }
                    }
                    if (variableJToken == null)
                    {
                        // A template entry with no selected match is still added, but disabled.
                        variableJToken = variableTemplateJToken.DeepClone();
                        variableJToken["Enable"] = false;
                    }
                    if (variableJToken != null)
                    {
                        variableJToken["OrderNumber"] = orderNumber;
                        orderNumber += 1;
                        // A failing add throws out of the loop, and the variables already added
                        // before it stay in place.
                        AddVariable(addVariableParam.DeepClone(), variableJToken);
                    }
                }
            }

            #endregion

            log.Debug("添加完成");
        }

        /// <summary>
        /// 修改系统变量
        /// </summary>
        /// <param name="updateVariableParam">参数输入</param>
        /// <param name="variableJToken">修改的数据</param>
        public void UpdateVariable(JToken updateVariableParam, JToken variableJToken)
        {
            log.Debug("修改示例MQTT系统变量...");

            #region 参数输入

            string parentId = null;
            if (updateVariableParam != null)
            {
                parentId = updateVariableParam.Value<string>("ParentId");
            }
            // ParentId falls back to the value inside variableJToken when the parameter is null or
            // carries a null or empty ParentId.
            if (parentId == null || parentId.Length < 1)
            {
                parentId = variableJToken.Value<string>("ParentId");
            }

            #endregion

            #region 修改的数据

            // Only these fields are taken from the input; Id selects which stored record is
            // changed.
            string id = variableJToken.Value<string>("Id");
            string qoS = variableJToken.Value<string>("QoS");
            bool opc = variableJToken.Value<bool>("OPC");
            int interval = variableJToken.Value<int>("Interval");
            bool history = variableJToken.Value<bool>("History");
            bool enable = variableJToken.Value<bool>("Enable");
            string description = variableJToken.Value<string>("Description");

            #endregion

            log.Debug("调用数据库模块获取需要修改的示例MQTT系统变量");
            JToken oldVariableJToken = null;
            ServerClient.CreateRequest("/MQTT/Sytavik/System/GetVariable", id).Success(oldVariableObject =>
            {
                log.Debug("数据库模块成功获取需要修改的示例MQTT系统变量");
                oldVariableJToken = oldVariableObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取需要修改的示例MQTT系统变量");
            }).Request();
            // The stored record must exist, so nothing is changed for an unknown Id.
            if (oldVariableJToken == null)
            {
                throw new NullReferenceException("无法获取需要修改的示例MQTT系统变量");
            }
            // Name comes from the stored record, not the input, and identifies the variable in the
            // business module call below.
            string name = oldVariableJToken.Value<string>("Name");

            log.Debug("调用数据库模块修改示例MQTT系统变量");
            // Starting from a clone of the stored record keeps every field not overwritten below
            // at its stored value, so Name, DataType and Retain cannot be changed through this
            // method.
            JToken serverVariableParam = oldVariableJToken.DeepClone();
            serverVariableParam["QoS"] = qoS;
            serverVariableParam["OPC"] = opc;
            serverVariableParam["Interval"] = interval;
            serverVariableParam["History"] = history;
            serverVariableParam["Enable"] = enable;
            serverVariableParam["Description"] = description;
            bool updated = false;
            ServerClient.CreateRequest("/MQTT/Sytavik/System/UpdateVariable", serverVariableParam).Success(_ =>
            {
                log.Debug("数据库模块成功修改示例MQTT系统变量");
                updated = true;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功修改示例MQTT系统变量");
            }).Request();
            if (!updated)
            {
                throw new NullReferenceException("无法修改示例MQTT系统变量");
            }

            // This call runs only after the database update succeeded, so the two modules agree
            // on OPC.
            log.Debug("调用业务模块修改系统变量");
            JToken updateVariableOPCParam = new JObject();
            updateVariableOPCParam["Name"] = name;
            updateVariableOPCParam["OPC"] = opc;
            // A failure here is only logged; the database change stays and the method returns
            // normally.
            ServerClient.CreateRequest("/Business/System/Variable/UpdateOPC", updateVariableOPCParam).Success(_ =>
            {
                log.Debug("业务模块成功修改系统变量");
            }).Error(ex =>
            {
                log.Error(ex, "业务模块未能成功修改系统变量");
            }).Request();

            log.Debug("修改完成");
        }

        /// <summary>
        /// 修改系统变量列表
        /// </summary>
        /// <param name="updateVariableListParam">参数输入</param>
        /// <param name="variableJArray">修改的数据</param>
        public void UpdateVariableList(JToken updateVariableListParam, JArray variableJArray)
        {
            log.Debug("修改MQTT变量列表...");

            #region 参数输入

            string parentId = updateVariableListParam.Value<string>("ParentId");

            #endregion

            // Each item gets its own clone of the same ParentId parameter; an item that fails
            // throws and skips the rest, and a null variableJArray throws when the loop starts.
            JToken updateVariableParam = new JObject();
            updateVariableParam["ParentId"] = parentId;
            foreach (JToken variableJToken in variableJArray)
            {
                UpdateVariable(updateVariableParam.DeepClone(), variableJToken);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 清空系统变量列表
        /// </summary>
        /// <param name="param">参数输入</param>
        public void ClearVariableList(JToken param)
        {
            log.Debug("清空示例MQTT系统变量列表...");

            #region 参数输入

            string parentId = param.Value<string>("ParentId");
            // A caller can supply the group in ParentGGroup to skip the lookup; otherwise it is
            // fetched by parent id, and a missing group throws before anything is deleted.
            JToken gGroupJToken = param["ParentGGroup"];
            if (gGroupJToken == null)
            {
                log.Debug("调用全局变量模块获取示例MQTT系统主题的全局变量分组");
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId).Success(gGroupObject =>
                {
                    log.Debug("全局变量模块成功获取示例MQTT系统主题的全局变量分组");
                    gGroupJToken = gGroupObject as JToken;
                }).Error(ex =>
                {
                    log.Error(ex, "全局变量模块未能成功获取示例MQTT系统主题的全局变量分组");
                }).Request();
                if (gGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取示例MQTT系统主题的全局变量分组");
                }
            }

            #endregion

            log.Debug("调用数据库模块删除示例MQTT系统变量列表");
            // A failed delete throws, so no following add runs beside the old variables.
            bool deleted = false;
            ServerClient.CreateRequest("/MQTT/Sytavik/System/DeleteVariableList", parentId).Success(_ =>
            {
                log.Debug("数据库模块成功删除示例MQTT系统变量列表");
                deleted = true;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功删除示例MQTT系统变量列表");
            }).Request();
            // The delete result is checked here so that a failed delete ends the method with an
            // exception instead of reporting completion.
            if (!deleted)
            {
                throw new NullReferenceException("无法删除示例MQTT系统变量列表");
            }

            log.Debug("清空完成");
        }

        /// <summary>
        /// 刷新系统变量列表
        /// </summary>
        /// <param name="refreshVariableListParam">参数输入</param>
        /// <param name="variableJArray">刷新的数据</param>
        public void RefreshVariableList(JToken refreshVariableListParam, JArray variableJArray)
        {
            log.Debug("刷新示例MQTT系统变量列表...");

            #region 参数输入

            string parentId = refreshVariableListParam.Value<string>("ParentId");
            // The group is resolved here once, with the same lookup and failure rule as in
            // ClearVariableList.
            JToken gGroupJToken = refreshVariableListParam["ParentGGroup"];
            if (gGroupJToken == null)
            {
                log.Debug("调用全局变量模块获取示例MQTT系统主题的全局变量分组");
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId).Success(gGroupObject =>
                {
                    log.Debug("全局变量模块成功获取示例MQTT系统主题的全局变量分组");
                    gGroupJToken = gGroupObject as JToken;
                }).Error(ex =>
                {
                    log.Error(ex, "全局变量模块未能成功获取示例MQTT系统主题的全局变量分组");
                }).Request();
                if (gGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取示例MQTT系统主题的全局变量分组");
                }
            }

            #endregion

            // Passing the resolved group as ParentGGroup means ClearVariableList does not look it
            // up a second time.
            JToken clearTopicParam = new JObject();
            clearTopicParam["ParentId"] = parentId;
            clearTopicParam["ParentGGroup"] = gGroupJToken;
            ClearVariableList(clearTopicParam);

            // With a null or empty array the refresh only clears, leaving the parent with no
            // variables.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                // The group's DataId and Name are forwarded as ParentGGroupId and ParentGGroupName
                // in the add parameters.
                string gGroupId = gGroupJToken.Value<string>("DataId");
                string gGroupName = gGroupJToken.Value<string>("Name");

                JToken addVariableListParam = new JObject();
                addVariableListParam["ParentId"] = parentId;
                addVariableListParam["ParentGGroupId"] = gGroupId;
                addVariableListParam["ParentGGroupName"] = gGroupName;
                // The same array serves as template and selection, so every entry matches itself
                // by name and is added enabled in array order; entries sharing a name each get a
                // copy of the first entry with that name.
                AddVariableList(addVariableListParam, variableJArray, variableJArray);
            }

            log.Debug("刷新完成");
        }

        /// <summary>
        /// One static logger, named after this class through NLog, is shared by all instances.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
