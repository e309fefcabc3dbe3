/*
 * Keeps two stores in step for the MQTT variables of a topic: a record reached through the
 * /MQTT/Sytavik/ request paths, and a matching global variable reached through the /CALVOMEX/
 * paths. The two are linked because the record's Id becomes the global variable's DataId. Every
 * remote step goes through the injected ServerClient as CreateRequest(path,
 * payload).Success(...).Error(...).Request(), and results are captured into locals by the Success
 * callback. The list methods loop over the single-item ones. The clear methods call
 * ClearVariableListG before touching records, and the flush methods clear first and then add
 * again. Most lookups throw NullReferenceException when they yield nothing, while failed writes
 * and deletes are only logged and the method carries on.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using NLog;
using TorvoLin;

using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// MQTT变量服务实现类
    /// </summary>
    [AppService(Name = "DataLinkSytavikMQTTVariableService", Type = typeof(IDataLinkSytavikMQTTVariableService))]
    public class DataLinkSytavikMQTTVariableServiceImpl : IDataLinkSytavikMQTTVariableService
    {
        /// <summary>
        /// One NLog logger shared by all instances of this class; it traces progress and records
        /// the Exception handed to each Error callback.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        //==============================注入资源==============================//
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Resolved by name and used only to fetch the status-bar text templates; the
        /// single-variable methods fill a template in with the variable's Name as the one format
        /// argument.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Receives the translated status text before any remote call is made, so the message is
        /// shown even if a later step throws.
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;


        /// <summary>
        /// 添加MQTT变量的全局变量
        /// </summary>
        /// <param name="addVariableParam">添加变量参数</param>
        /// <param name="variableJToken">列表JToken</param>
        public void AddVariableG(JToken addVariableParam, JToken variableJToken)
        {
            // Creates only the global variable for a variable that already has a record, using the
            // variable's Id as DataId. The group comes from ParentGGroup in addVariableParam when
            // present; otherwise it is looked up by the parent Id. AddVariableListG hands every
            // call a resolved ParentGGroup, so no lookup happens on that path.
            log.Debug("添加星联MQTT变量的全局变量...");

            //获取父节点Id
            string parentId = addVariableParam.Value<string>("ParentId");

            //获取父节点全局变量分组
            JToken gGroupJToken = addVariableParam["ParentGGroup"];

            // An empty or missing ParentId in the parameters falls back to the variable token's
            // own ParentId, so a variable that carries its topic's Id can be passed with an
            // otherwise bare parameter object.
            if (parentId == null || parentId.Length < 1)
            {
                parentId = variableJToken.Value<string>("ParentId");
            }

            if (gGroupJToken == null)
            {
                log.Debug("调用全局变量管理模块获取星联MQTT主题的全局变量分组");
                // The group is read into gGroupJToken by the Success callback and checked right
                // after Request(), so the lookup has to be finished when Request() returns. An
                // Error leaves it null, and the throw below stops the method before anything is
                // written.
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
                .Success((object topicGGroupObject) =>
                {
                    log.Debug("全局变量管理模块成功获取星联MQTT主题的全局变量分组");
                    gGroupJToken = topicGGroupObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取星联MQTT主题的全局变量分组");
                })
                .Request();
                if (gGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取星联MQTT主题的全局变量分组");
                }
            }

            //获取全局变量分组Id
            string gGGroupId = gGroupJToken.Value<string>("DataId");
            //获取全局变量分组Name
            string gGGroupName = gGroupJToken.Value<string>("Name");
            //获取变量Id
            string variableId = variableJToken.Value<string>("Id");
            //获取Name
            string name = variableJToken.Value<string>("Name");
            //获取DataType
            string dataType = variableJToken.Value<string>("DataType");
            //获取OPC
            bool opc = variableJToken.Value<bool>("OPC");
            //获取Description
            string description = variableJToken.Value<string>("Description");

            //添加变量的全局变量
            log.Debug("调用全局变量模块添加MQTT变量的全局变量");
            // The global variable is tied to the record by DataId. StorageArea "None", Category
            // "SytavikMQTT" and both offsets at 0 are fixed for every variable of this kind. OPC
            // is false when the variable has no OPC key, because Newtonsoft's Value<bool> returns
            // the default for a missing key.
            JToken gVariableJToken = new JObject();
            gVariableJToken["DataId"] = variableId;
            gVariableJToken["GroupId"] = gGGroupId;
            gVariableJToken["GroupName"] = gGGroupName;
            gVariableJToken["Name"] = name;
            gVariableJToken["DataType"] = dataType;
            gVariableJToken["StorageArea"] = "None";
            gVariableJToken["Category"] = "SytavikMQTT";
            gVariableJToken["AddrOffset"] = (UInt64)0;
            gVariableJToken["BitOffset"] = (UInt64)0;
            gVariableJToken["OPC"] = opc;
            // Description is added only when it has at least one character; an empty or missing
            // one leaves the key out of the payload entirely.
            if (description != null && description.Length > 0)
            {
                gVariableJToken["Description"] = description;
            }
            // A failure of this add is logged and not rethrown; the method then returns normally.
            ServerClient.CreateRequest("/CALVOMEX/AddVariable", gVariableJToken)
            .Success((object _) =>
            {
                log.Debug("全局变量模块成功添加MQTT变量的全局变量");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "全局变量模块未能成功添加MQTT变量的全局变量");
            })
            .Request();

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加MQTT变量
        /// </summary>
        /// <param name="addVariableParam">添加变量参数</param>
        /// <param name="variableJToken">列表JToken</param>
        /// <returns>变量Id</returns>
        public string AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            // Creates the record first and the global variable second, because the global
            // variable's DataId is the Id that the record store returns. Unlike AddVariableG, it
            // never looks up a group: ParentGGroupId and ParentGGroupName are taken as given from
            // addVariableParam, which AddVariableList fills in. Returns the new Id.
            log.Debug("添加星联MQTT变量...");

            //获取界面当前正在处理提示语
            string processingTips = LanguageHelper.Translate("${MQTT.Component.AddVariable}");

            //获取父节点Id
            string parentId = addVariableParam.Value<string>("ParentId");

            //获取父节点全局变量分组Id
            string parentGGroupId = addVariableParam.Value<string>("ParentGGroupId");

            //获取父节点全局变量分组Name
            string parentGGroupName = addVariableParam.Value<string>("ParentGGroupName");

            //获取创建时间
            string createTime = addVariableParam.Value<string>("CreateTime");

            //获取Name
            string name = variableJToken.Value<string>("Name");

            //获取DataType
            string dataType = variableJToken.Value<string>("DataType");

            //获取IOType
            string ioType = variableJToken.Value<string>("IOType");

            //获取QoS
            string qoS = variableJToken.Value<string>("QoS");

            //获取OPC
            bool opc = variableJToken.Value<bool>("OPC");

            //获取Interval
            int interval = variableJToken.Value<int>("Interval");

            //获取History
            bool history = variableJToken.Value<bool>("History");

            //获取Retain
            bool retain = variableJToken.Value<bool>("Retain");

            //获取Options
            bool options = variableJToken.Value<bool>("Options");

            //获取OrderNumber
            int orderNumber = variableJToken.Value<int>("OrderNumber");

            //获取Description
            string description = variableJToken.Value<string>("Description");

            //状态栏显示提示语
            LoggerGUI.ShowMessage(string.Format(processingTips, name));


            //对创建时间赋值
            if (createTime == null || createTime.Length < 1)
            {
                // A missing or empty CreateTime becomes the local time as a 17-character string: a
                // four-digit year, then month, day, hour, minute and second as two digits each,
                // then three digits of milliseconds. AddVariableList always supplies one, so all
                // items of a batch share the same stamp.
                createTime = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }

            //添加变量
            log.Debug("调用数据库模块添加星联MQTT变量");
            // variableId stays null unless the Success callback delivers a string; any other
            // result type also becomes null through the as cast. Keys missing from variableJToken
            // were read as null, false or 0, and they go into the payload that way.
            string variableId = null;
            JToken variableParam = new JObject();
            variableParam["ParentId"] = parentId;
            variableParam["Name"] = name;
            variableParam["DataType"] = dataType;
            variableParam["IOType"] = ioType;
            variableParam["QoS"] = qoS;
            variableParam["OPC"] = opc;
            variableParam["Retain"] = retain;
            variableParam["Options"] = options;
            variableParam["Interval"] = interval;
            variableParam["History"] = history;
            variableParam["CreateTime"] = createTime;
            variableParam["OrderNumber"] = orderNumber;
            variableParam["Description"] = description;
            ServerClient.CreateRequest("/MQTT/Sytavik/AddVariable", variableParam)
            .Success((object variableIdObject) =>
            {
                log.Debug("数据库模块成功添加星联MQTT变量");
                variableId = variableIdObject as string;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加星联MQTT变量");
            })
            .Request();
            // A null or empty Id throws before the global-variable step, so a global variable is
            // never sent without an Id to link it to its record.
            if (variableId == null || variableId.Length < 1)
            {
                throw new NullReferenceException("无法添加星联MQTT变量");
            }

            //添加变量的全局变量
            log.Debug("调用全局变量模块添加MQTT变量的全局变量");
            JToken gVariableJToken = new JObject();
            gVariableJToken["DataId"] = variableId;
            // Group Id and Name come straight from the parameters; when either is missing, the
            // global variable is sent with a JSON null in that field.
            gVariableJToken["GroupId"] = parentGGroupId;
            gVariableJToken["GroupName"] = parentGGroupName;
            gVariableJToken["Name"] = name;
            gVariableJToken["DataType"] = dataType;
            gVariableJToken["StorageArea"] = "None";
            gVariableJToken["Category"] = "SytavikMQTT";
            gVariableJToken["AddrOffset"] = 0UL;
            gVariableJToken["BitOffset"] = 0UL;
            gVariableJToken["OPC"] = opc;
            if (description != null && description.Length > 0)
            {
                gVariableJToken["Description"] = description;
            }
            // As in AddVariableG, a failure here is only logged. The record then exists without
            // its global variable, and its Id is still returned.
            ServerClient.CreateRequest("/CALVOMEX/AddVariable", gVariableJToken)
            .Success((object _) =>
            {
                log.Debug("全局变量模块成功添加MQTT变量的全局变量");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "全局变量模块未能成功添加MQTT变量的全局变量");
            })
            .Request();

            log.Debug("添加完成");

            return variableId;
        }

        /// <summary>
        /// 添加MQTT发布主题全局变量分组的变量列表
        /// </summary>
        /// <param name="addVariableListGParam">添加变量列表参数</param>
        /// <param name="variableJArray">变量列表JArray</param>
        public void AddVariableListG(JToken addVariableListGParam, JArray variableJArray)
        {
            // Resolves the topic's global-variable group once, then adds a global variable for
            // each item through AddVariableG; no records are created. An empty array still
            // resolves the group, which may need a lookup, and adds nothing.
            log.Debug("添加星联MQTT发布主题全局变量分组的变量列表...");

            //获取发布主题Id
            string topicId = addVariableListGParam.Value<string>("ParentId");

            //获取发布主题全局变量分组
            JToken topicGGroupJToken = addVariableListGParam["ParentGGroup"];
            // Without ParentGGroup in the parameters, the group is looked up by the topic Id; an
            // empty result throws before any item is handled.
            if (topicGGroupJToken == null)
            {
                log.Debug("调用全局变量管理模块获取星联MQTT主题的全局变量分组");
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", topicId)
                .Success((object topicGGroupObject) =>
                {
                    log.Debug("全局变量管理模块成功获取星联MQTT主题的全局变量分组");
                    topicGGroupJToken = topicGGroupObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取星联MQTT主题的全局变量分组");
                })
                .Request();
                if (topicGGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取星联MQTT主题的全局变量分组");
                }
            }

            //添加变量的全局变量
            JToken variableGVariableJToken = new JObject();
            // Because the resolved group goes into ParentGGroup, AddVariableG skips its own
            // lookup. For example, 50 items cost at most one group lookup here instead of 50.
            variableGVariableJToken["ParentId"] = topicId;
            variableGVariableJToken["ParentGGroup"] = topicGGroupJToken;
            foreach (JToken variableJToken in variableJArray)
            {
                // Each call gets its own deep copy of the shared parameter object. A throw from
                // one item ends the loop, and the items before it keep their global variables.
                AddVariableG(variableGVariableJToken.DeepClone(), variableJToken);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加MQTT变量列表
        /// </summary>
        /// <param name="addVariableListParam">添加变量列表参数</param>
        /// <param name="variableJArray">变量列表JArray</param>
        /// <returns>变量Id列表</returns>
        public JArray AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            // Creates a record and a global variable for each item in array order and returns
            // their Ids in that same order. It returns null, not an empty array, when
            // variableJArray has no items. The group Id and Name are resolved once up front so
            // that each AddVariable call receives them.
            log.Debug("添加MQTT变量列表...");

            // Stays null unless at least one Id is collected below.
            JArray variableIdJArray = null;

            //获取界面当前正在处理提示语
            string processingTips = LanguageHelper.Translate("${MQTT.Component.AddVaribaleList}");

            //状态栏显示提示语
            LoggerGUI.ShowMessage(processingTips);

            //获取父节点Id
            string parentId = addVariableListParam.Value<string>("ParentId");

            //获取父节点全局变量分组Id
            string parentGGroupId = addVariableListParam.Value<string>("ParentGroupId");

            //获取父节点全局变量分组Name
            string parentGGroupName = addVariableListParam.Value<string>("ParentGGroupName");

            // When no group Id is given, the group is looked up by the parent Id. Its DataId
            // becomes the group Id, and its Name is used only if the caller supplied none.
            if (parentGGroupId == null || parentGGroupId.Length < 1)
            {
                log.Debug("调用全局变量管理模块获取MQTT主题的全局变量分组");
                JToken topicGGroupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
                .Success((object topicGGroupObject) =>
                {
                    log.Debug("全局变量管理模块成功获取MQTT主题的全局变量分组");
                    topicGGroupJToken = topicGGroupObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取MQTT主题的全局变量分组");
                })
                .Request();
                if (topicGGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取MQTT主题的全局变量分组");
                }
                parentGGroupId = topicGGroupJToken.Value<string>("DataId");
                if (parentGGroupName == null || parentGGroupName.Length < 1)
                {
                    parentGGroupName = topicGGroupJToken.Value<string>("Name");
                }
            }

            // If the Name is still missing, a second lookup is made, keyed by parentGGroupId
            // rather than by the parent Id. Either lookup returning nothing throws before any
            // variable is added.
            if (parentGGroupName == null || parentGGroupName.Length < 1)
            {
                log.Debug("调用全局变量管理模块获取MQTT主题的全局变量分组");
                JToken topicGGroupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentGGroupId)
                .Success((object topicGGroupObject) =>
                {
                    log.Debug("全局变量管理模块成功获取MQTT主题的全局变量分组");
                    topicGGroupJToken = topicGGroupObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取MQTT主题的全局变量分组");
                })
                .Request();
                if (topicGGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取MQTT主题的全局变量分组");
                }
                parentGGroupName = topicGGroupJToken.Value<string>("Name");
            }

            //对创建时间赋值
            string createTime = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");

            //添加变量
            JToken addVariableParam = new JObject();
            // These keys match what AddVariable reads. CreateTime is set once here, so every item
            // in the batch carries the same 17-character stamp.
            addVariableParam["ParentId"] = parentId;
            addVariableParam["ParentGGroupId"] = parentGGroupId;
            addVariableParam["ParentGGroupName"] = parentGGroupName;
            //统一创建时间
            addVariableParam["CreateTime"] = createTime;
            // OrderNumber is written into each caller-supplied item, replacing any value it had.
            // For three items the numbers are 0, 1 and 2, matching their array positions.
            int orderNumber = 0;
            List<string> variableIdList = new List<string>();
            foreach (JToken variableJToken in variableJArray)
            {
                //对排序号赋值
                variableJToken["OrderNumber"] = orderNumber;
                orderNumber++;
                // A deep copy per call keeps addVariableParam unchanged from item to item. A throw
                // from AddVariable ends the loop: the items already created stay, and no Id list
                // is returned.
                string variableId = AddVariable(addVariableParam.DeepClone(), variableJToken);
                variableIdList.Add(variableId);
            }

            log.Debug("添加完成");

            //添加变量的Id：列表JArray
            if (variableIdList.Count > 0)
            {
                // Every collected Id is non-empty, since AddVariable throws instead of returning
                // an empty one.
                variableIdJArray = JArray.FromObject(variableIdList);
            }

            return variableIdJArray;
        }

        /// <summary>
        /// 修改MQTT变量
        /// </summary>
        /// <param name="param">修改变量参数</param>
        public void UpdateVariable(JToken param)
        {
            // Reads the stored record and its global variable by Id, then sends copies of both
            // with the editable fields replaced, so every other stored field is sent back as it
            // was. Both reads must succeed before anything is written.
            log.Debug("修改MQTT变量...");

            //获取界面当前正在处理提示语
            string processingTips = LanguageHelper.Translate("${MQTT.Component.UpdateVariable}");

            //获取变量Id
            string id = param.Value<string>("Id");

            //获取Name
            string name = param.Value<string>("Name");

            //获取DataType
            string dataType = param.Value<string>("DataType");

            //获取IOType
            string ioType = param.Value<string>("IOType");

            //获取QoS
            string qoS = param.Value<string>("QoS");

            //获取OPC
            bool opc = param.Value<bool>("OPC");

            //获取Interval
            int interval = param.Value<int>("Interval");

            //获取History
            bool history = param.Value<bool>("History");

            //获取Description
            string description = param.Value<string>("Description");

            //状态栏显示提示语
            LoggerGUI.ShowMessage(string.Format(processingTips, name));

            //获取需要修改的变量
            log.Debug("调用数据库模块获取需要修改的MQTT变量");
            // The copy made below keeps the fields this method never sets, such as Retain,
            // Options, CreateTime and OrderNumber, at their stored values.
            JToken oldVariableJToken = null;
            ServerClient.CreateRequest("/MQTT/Sytavik/GetVariable", id)
            .Success((object oldVariableObject) =>
            {
                log.Debug("数据库模块成功获取需要修改的MQTT变量");
                oldVariableJToken = oldVariableObject as JToken;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要修改的MQTT变量");
            })
            .Request();
            if (oldVariableJToken == null)
            {
                throw new NullReferenceException("无法获取需要修改的MQTT变量");
            }

            //获取MQTT变量的全局变量
            log.Debug("调用全局变量模块获取MQTT变量的全局变量");
            // The global variable is found by DataId, the link set when the variable was added. If
            // either read yields nothing, the method throws before any update is sent.
            JToken gVariableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableByDataId", id)
            .Success((object gVariableObject) =>
            {
                log.Debug("全局变量模块成功获取MQTT变量的全局变量");
                gVariableJToken = gVariableObject as JToken;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "全局变量模块未能成功获取MQTT变量的全局变量");
            })
            .Request();
            if (gVariableJToken == null)
            {
                throw new NullReferenceException("无法获取需要修改的MQTT变量的全局变量");
            }

            //修改变量
            log.Debug("调用数据库模块修改MQTT变量");
            // Every listed field is overwritten from param even when param lacks the key: a
            // missing Interval becomes 0, a missing OPC or History becomes false, and a missing
            // Description becomes JSON null. Unlike the add methods, an empty Description is
            // written too.
            JToken updateVariableJToken = oldVariableJToken.DeepClone();
            updateVariableJToken["Name"] = name;
            updateVariableJToken["DataType"] = dataType;
            updateVariableJToken["IOType"] = ioType;
            updateVariableJToken["QoS"] = qoS;
            updateVariableJToken["OPC"] = opc;
            updateVariableJToken["Interval"] = interval;
            updateVariableJToken["History"] = history;
            updateVariableJToken["Description"] = description;
            // Failures of this update and of the global-variable update are each only logged; the
            // global update is still sent after a failed record update.
            ServerClient.CreateRequest("/MQTT/Sytavik/UpdateVariable", updateVariableJToken)
            .Success((object _) =>
            {
                log.Debug("数据库模块成功修改MQTT变量");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功修改MQTT变量");
            })
            .Request();

            //修改全局变量
            log.Debug("调用全局变量模块修改MQTT变量的全局变量");
            // Only Name, DataType, OPC and Description are carried over to the global variable, so
            // its group, category and offsets stay as stored. The copy goes to
            // UpdateVariableWithDataType, not to AddVariable.
            JToken updateGVariableJToken = gVariableJToken.DeepClone();
            updateGVariableJToken["Name"] = name;
            updateGVariableJToken["DataType"] = dataType;
            updateGVariableJToken["OPC"] = opc;
            updateGVariableJToken["Description"] = description;
            ServerClient.CreateRequest("/CALVOMEX/UpdateVariableWithDataType", updateGVariableJToken)
            .Success((object _) =>
            {
                log.Debug("全局变量模块成功修改MQTT变量的全局变量");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "全局变量模块未能成功修改MQTT变量的全局变量");
            })
            .Request();

            log.Debug("修改完成");
        }

        /// <summary>
        /// 修改MQTT变量列表
        /// </summary>
        /// <param name="param">修改变量列表参数</param>
        public void UpdateVariableList(JArray param)
        {
            // Shows one list-level message, then calls UpdateVariable for each item; every item
            // must carry its own Id, and each call replaces the status text with its own. A throw
            // from one item stops the rest, and the earlier items stay updated.
            log.Debug("修改MQTT变量列表...");

            //获取界面当前正在处理提示语
            string processingTips = LanguageHelper.Translate("${MQTT.Component.UpdateVariableList}");

            //状态栏显示提示语
            LoggerGUI.ShowMessage(processingTips);

            foreach (JToken variableJToken in param)
            {
                UpdateVariable(variableJToken);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 清空MQTT发布主题全局变量分组的变量列表
        /// </summary>
        /// <param name="param">清空变量列表参数</param>
        public void ClearVariableListG(JToken param)
        {
            // Deletes the topic's global-variable group by its DataId, then sends the same group
            // token to AddGroup, so the group is recreated from the data it had. Records are not
            // touched.
            log.Debug("清空星联MQTT发布主题全局变量分组的变量...");

            //获取发布主题Id
            string topicId = param.Value<string>("ParentId");

            //获取发布主题全局变量分组
            JToken topicGGroupJToken = param["ParentGGroup"];
            // Without ParentGGroup the group is looked up by the topic Id; an empty result throws
            // before either call is sent.
            if (topicGGroupJToken == null)
            {
                log.Debug("调用全局变量管理模块获取星联MQTT主题的全局变量分组");
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", topicId)
                .Success((object topicGGroupObject) =>
                {
                    log.Debug("全局变量管理模块成功获取星联MQTT主题的全局变量分组");
                    topicGGroupJToken = topicGGroupObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取星联MQTT主题的全局变量分组");
                })
                .Request();
                if (topicGGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取星联MQTT主题的全局变量分组");
                }
            }

            //获取发布主题全局变量分组Id
            string topicGGroupId = topicGGroupJToken.Value<string>("DataId");

            //删除发布主题的全局变量分组
            log.Debug("调用全局变量模块删除星联MQTT主题的全局变量分组");
            // The delete is sent first and the re-add second. A failed delete is only logged, and
            // AddGroup is still sent afterwards.
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", topicGGroupId)
            .Success((object _) =>
            {
                log.Debug("全局变量模块成功删除星联MQTT主题的全局变量分组");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "全局变量模块未能成功删除星联MQTT主题的全局变量分组");
            })
            .Request();

            //新增空的发布主题的全局变量分组
            log.Debug("调用全局变量模块添加星联MQTT主题的全局变量分组");
            // The token is the group as passed in or as looked up, so the recreated group carries
            // the same DataId and Name that later calls such as AddVariableListG rely on.
            ServerClient.CreateRequest("/CALVOMEX/AddGroup", topicGGroupJToken)
            .Success((object _) =>
            {
                log.Debug("全局变量模块成功添加星联MQTT主题的全局变量分组");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "全局变量模块未能成功添加星联MQTT主题的全局变量分组");
            })
            .Request();

            log.Debug("清空完成");
        }

        /// <summary>
        /// 清空MQTT发布主题的变量列表
        /// </summary>
        /// <param name="param">清空变量列表参数</param>
        public void ClearVariableList(JToken param)
        {
            // Clears both sides for a topic: the global-variable group first through
            // ClearVariableListG, then every record under the topic Id in one DeleteVariableList
            // call.
            log.Debug("清空星联MQTT发布主题的变量列表...");

            //获取发布主题Id
            string topicId = param.Value<string>("ParentId");

            //获取发布主题全局变量分组
            JToken topicGGroupJToken = param["ParentGGroup"];
            if (topicGGroupJToken == null)
            {
                log.Debug("调用全局变量管理模块获取星联MQTT主题的全局变量分组");
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", topicId)
                .Success((object topicGGroupObject) =>
                {
                    log.Debug("全局变量管理模块成功获取星联MQTT主题的全局变量分组");
                    topicGGroupJToken = topicGGroupObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取星联MQTT主题的全局变量分组");
                })
                .Request();
                if (topicGGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取星联MQTT主题的全局变量分组");
                }
            }

            //清空发布主题的全局变量分组的变量列表
            JToken clearGroupJToken = new JObject();
            // Handing over the resolved group means ClearVariableListG does not look it up a
            // second time.
            clearGroupJToken["ParentId"] = topicId;
            clearGroupJToken["ParentGGroup"] = topicGGroupJToken;
            ClearVariableListG(clearGroupJToken);

            //清空数据库表
            log.Debug("调用数据库模块删除星联MQTT发布主题的变量列表");
            // The record delete is sent even if the group clear logged a failure; only a throw
            // from ClearVariableListG stops it.
            ServerClient.CreateRequest("/MQTT/Sytavik/DeleteVariableList", topicId)
            .Success((object _) =>
            {
                log.Debug("数据库模块成功删除星联MQTT发布主题的变量列表");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除星联MQTT发布主题的变量列表");
            })
            .Request();

            log.Debug("转化完成");
        }

        /// <summary>
        /// 刷新MQTT发布主题全局变量分组的变量列表
        /// </summary>
        /// <param name="param">刷新变量列表参数</param>
        public void FlushVariableListG(JToken param)
        {
            // Rebuilds a topic's global variables from its stored records. It reads the record
            // list, clears the group, then adds one global variable per record through
            // AddVariableListG. Records are read but not changed.
            log.Debug("刷新星联MQTT发布主题的全局变量分组的变量列表...");

            //获取发布主题Id
            string topicId = param.Value<string>("ParentId");

            //获取发布主题全局变量分组
            JToken topicGGroupJToken = param["ParentGGroup"];
            if (topicGGroupJToken == null)
            {
                log.Debug("调用全局变量管理模块获取星联MQTT主题的全局变量分组");
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", topicId)
                .Success((object topicGGroupObject) =>
                {
                    log.Debug("全局变量管理模块成功获取星联MQTT主题的全局变量分组");
                    topicGGroupJToken = topicGGroupObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取星联MQTT主题的全局变量分组");
                })
                .Request();
                if (topicGGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取星联MQTT主题的全局变量分组");
                }
            }

            //查询数据库表内容
            log.Debug("调用数据库模块获取星联MQTT变量列表");
            // The list is read before the group is cleared. A failed read is only logged and
            // leaves variableJArray null; the group is then still cleared, and nothing is added
            // back.
            JArray variableJArray = null;
            ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableList", topicId)
            .Success((object variableListObject) =>
            {
                log.Debug("数据库模块成功获取星联MQTT变量列表");
                variableJArray = variableListObject as JArray;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取星联MQTT变量列表");
            })
            .Request();

            //清空发布主题的全局变量
            JToken clearGroupJToken = new JObject();
            clearGroupJToken["ParentId"] = topicId;
            clearGroupJToken["ParentGGroup"] = topicGGroupJToken;
            ClearVariableListG(clearGroupJToken);

            // Re-adding happens only for a non-empty list. AddVariableG takes Id, Name, DataType,
            // OPC and Description from each record, and with ParentGGroup set it makes no further
            // group lookup.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                //重新添加发布主题的全局变量
                JToken addGroupJToken = new JObject();
                addGroupJToken["ParentId"] = topicId;
                addGroupJToken["ParentGGroup"] = topicGGroupJToken;
                AddVariableListG(addGroupJToken, variableJArray);
            }

            log.Debug("刷新完成");
        }

        /// <summary>
        /// 刷新MQTT变量列表
        /// </summary>
        /// <param name="flushVariableListParam">刷新变量列表参数</param>
        /// <param name="variableJArray">变量列表JArray</param>
        public void FlushVariableList(JToken flushVariableListParam, JArray variableJArray)
        {
            // Replaces a topic's variables with variableJArray. ClearVariableList first removes
            // the group's global variables and all records under the topic. AddVariableList then
            // creates the items afresh, with OrderNumber set from their positions. A null or empty
            // array only clears the topic.
            log.Debug("刷新星联MQTT变量列表...");

            //获取发布主题Id
            string topicId = flushVariableListParam.Value<string>("ParentId");

            //获取发布主题全局变量分组
            JToken topicGGroupJToken = flushVariableListParam["ParentGGroup"];
            if (topicGGroupJToken == null)
            {
                log.Debug("调用全局变量管理模块获取星联MQTT主题的全局变量分组");
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", topicId)
                .Success((object topicGGroupObject) =>
                {
                    log.Debug("全局变量管理模块成功获取星联MQTT主题的全局变量分组");
                    topicGGroupJToken = topicGGroupObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取星联MQTT主题的全局变量分组");
                })
                .Request();
                if (topicGGroupJToken == null)
                {
                    throw new NullReferenceException("无法获取星联MQTT主题的全局变量分组");
                }
            }

            //清空发布主题的变量列表
            JToken clearTopicJToken = new JObject();
            clearTopicJToken["ParentId"] = topicId;
            clearTopicJToken["ParentGGroup"] = topicGGroupJToken;
            // The clear runs before the new list is checked, so the old variables are removed even
            // when nothing replaces them.
            ClearVariableList(clearTopicJToken);

            if (variableJArray != null && variableJArray.Count > 0)
            {
                //获取发布主题的全局变量分组Id
                string topicGGroupId = topicGGroupJToken.Value<string>("DataId");
                //获取发布主题的全局变量分组Name
                string topicGGroupName = topicGGroupJToken.Value<string>("Name");

                //添加发布主题的变量列表
                JToken addTopicJToken = new JObject();
                // Group Id and Name are taken from the resolved group token so that
                // AddVariableList receives them along with the topic Id.
                addTopicJToken["ParentId"] = topicId;
                addTopicJToken["ParentGGroupId"] = topicGGroupId;
                addTopicJToken["ParentGGroupName"] = topicGGroupName;
                AddVariableList(addTopicJToken, variableJArray);
            }

            log.Debug("刷新完成");
        }

        /// <summary>
        /// 删除MQTT变量
        /// </summary>
        /// <param name="param">删除变量参数</param>
        public void DeleteVariable(JToken param)
        {
            // Deletes the record and then its global variable, both by the Id from param; Name is
            // used only for the status message. Neither step throws on failure, so the second
            // delete is sent even if the first failed.
            log.Debug("删除MQTT变量...");

            //获取界面当前正在处理提示语
            string processingTips = LanguageHelper.Translate("${MQTT.Component.DeleteVariable}");

            //获取需要删除的变量Id
            string id = param.Value<string>("Id");

            //获取需要删除的变量Name
            string name = param.Value<string>("Name");

            //状态栏显示提示语
            LoggerGUI.ShowMessage(string.Format(processingTips, name));

            //删除变量
            log.Debug("调用数据库模块删除MQTT变量");
            ServerClient.CreateRequest("/MQTT/Sytavik/DeleteVariable", id)
            .Success((object _) =>
            {
                log.Debug("数据库模块成功删除MQTT变量");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除MQTT变量");
            })
            .Request();

            //删除变量的全局变量
            log.Debug("调用全局变量模块删除MQTT变量的全局变量");
            // The global variable is found by DataId, the same Id that linked it to the record
            // when it was added.
            ServerClient.CreateRequest("/CALVOMEX/DeleteVariableByDataId", id)
            .Success((object _) =>
            {
                log.Debug("全局变量模块成功删除MQTT变量的全局变量");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "全局变量模块未能成功删除MQTT变量的全局变量");
            })
            .Request();

            log.Debug("删除完成");
        }


        /// <summary>
        /// 删除MQTT变量
        /// </summary>
        /// <param name="param">删除变量参数(变量Id)</param>
        public void DeleteVariable(string param)
        {
            // Takes a bare Id and reads the full record, so the JToken overload gets both Id and
            // Name. If no record is found it throws, and nothing is deleted. The call below
            // resolves to the JToken overload because variableJToken is typed JToken.
            log.Debug("删除MQTT变量...");

            //获取需要删除的变量信息
            log.Debug("调用数据库模块获取需要删除的MQTT变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/MQTT/Sytavik/GetVariable", param)
            .Success((object variableObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的MQTT变量");
                variableJToken = variableObject as JToken;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的MQTT变量");
            })
            .Request();
            if (variableJToken == null)
            {
                throw new NullReferenceException("无法获取需要删除的MQTT变量");
            }

            //删除变量
            DeleteVariable(variableJToken);

            log.Debug("删除完成");
        }


        /// <summary>
        /// 删除MQTT变量列表
        /// </summary>
        /// <param name="param">删除变量列表参数</param>
        public void DeleteVariableList(JArray param)
        {
            // Shows one list-level message, then deletes each item through the JToken overload,
            // since the loop variable is typed JToken. Each item is therefore read for Id and Name
            // keys rather than used as a bare Id. Nothing in the loop catches, so a throw stops
            // the remaining deletes.
            log.Debug("删除MQTT变量列表...");

            //获取界面当前正在处理提示语
            string processingTips = LanguageHelper.Translate("${MQTT.Component.DeleteVariableList}");

            //状态栏显示提示语
            LoggerGUI.ShowMessage(processingTips);

            foreach (JToken variableJToken in param)
            {
                DeleteVariable(variableJToken);
            }

            log.Debug("删除完成");
        }
    }
}
