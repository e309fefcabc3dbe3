/*
 * Builds, removes and refreshes DP expansion-module records together with their global variable
 * groups and channels, through requests on ServerClient, and hands channel work to ChannelService.
 * Adding reads parent context from one token and per-module fields from another. It creates the
 * module record, then a global variable group keyed by the new module id, then copies the module's
 * template channels under it. Deleting removes the global variable group, then the channels, then
 * the module record. Refreshing rebuilds the description and names from the parent context and
 * pushes them to the module, its global variable group and its channels; the list methods loop
 * over the single-item methods in array order.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP扩展模块服务接口的实现
    /// </summary>
    [AppService(Names = new string[] { "DataLinkDPChannelGroupService" }, Types = new Type[] { typeof(IDataLinkDPChannelGroupService) })]
    public class DataLinkDPChannelGroupServiceImpl : IDataLinkDPChannelGroupService
    {
        #region 日志

        /// <summary>日志</summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion

        #region 资源

        /// <summary>事件服务器客户端</summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>通道服务</summary>
        [AppResource("DataLinkDPChannelService")]
        public IDataLinkDPChannelService ChannelService;
        /// <summary>语言解析器</summary>
        [AppResource(nameof(LanguageHelper))]
        public ILanguageHelper LanguageHelper;
        /// <summary>日志</summary>
        [AppResource(nameof(LoggerGUI))]
        public ILoggerGUI LoggerGUI;

        #endregion

        #region 方法

        /// <summary>
        /// 添加DP扩展模块列表
        /// </summary>
        /// <param name="addGroupListParam">添加DP扩展模块列表的参数</param>
        /// <param name="groupJArray">DP扩展模块列表</param>
        public void AddGroupList(JToken addGroupListParam, JArray groupJArray)
        {
            log.Debug("添加DP扩展模块列表...");

            // Every element is added with the same parent parameters; an exception thrown inside
            // AddGroup ends the loop, and modules added before it stay added.
            foreach (var groupJToken in groupJArray)
            {
                AddGroup(addGroupListParam, groupJToken);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加DP扩展模块
        /// </summary>
        /// <param name="addGroupParam">添加DP扩展模块的参数</param>
        /// <param name="groupJToken">DP扩展模块对象</param>
        /// <returns>返回添加成功的Id</returns>
        public string AddGroup(JToken addGroupParam, JToken groupJToken)
        {
            // The translated text is used as a format string whose only argument is the module
            // name, and is shown in the GUI log before any request is sent.
            string addGroupingText = LanguageHelper.Translate("${DP.Component.AddDPIOItem}");

            log.Debug("添加DP扩展模块...");

            //获取父级Id
            var parentId = addGroupParam.Value<string>("ParentId");
            //获取通讯设备类型
            var deviceType = addGroupParam.Value<string>("DeviceType");
            //获取父级映像区块Id
            var parentIMBlockId = addGroupParam.Value<string>("ParentIMBlockId");
            //获取父级过程映像区块Id
            var parentQMBlockId = addGroupParam.Value<string>("ParentQMBlockId");
            //获取父级全局变量分组名
            var parentGGroupName = addGroupParam.Value<string>("ParentGGroupName");
            //获取父级全局变量变量名
            var parentGVariableName = addGroupParam.Value<string>("ParentGVariableName");
            //获取父级描述
            var parentDescription = addGroupParam.Value<string>("ParentDescription");

            //获取Id
            var id = groupJToken.Value<string>("Id");
            //获取名
            var name = groupJToken.Value<string>("Name");
            //获取分类
            var category = groupJToken.Value<string>("Category");
            //获取类型
            var moduleType = groupJToken.Value<string>("ModuleType");
            //获取类型名
            var moduleTypeName = groupJToken.Value<string>("ModuleTypeName");
            //获取位置
            var position = groupJToken.Value<string>("Position");
            //获取信号类型
            var signalType = groupJToken.Value<string>("SignalType");
            //获取IO类型
            var ioType = groupJToken.Value<string>("IOType");
            //获取数据类型
            var dataType = groupJToken.Value<string>("DataType");
            //获取通道数量
            var channelCount = groupJToken.Value<int>("ChannelCount");
            //获取数字量输出数量
            var doCount = groupJToken.Value<int>("DOCount");
            //获取数字量输入数量
            var diCount = groupJToken.Value<int>("DICount");
            //获取模拟量输出数量
            var aoCount = groupJToken.Value<int>("AOCount");
            //获取模拟量输入数量
            var aiCount = groupJToken.Value<int>("AICount");
            //获取输出地址
            var outputAddress = groupJToken.Value<ulong>("OutputAddress");
            //获取输入地址
            var inputAddress = groupJToken.Value<ulong>("InputAddress");
            //获取顺序号
            var orderNumber = groupJToken.Value<int>("OrderNumber");

            //根据IO类型设置存储区
            string ioText = null;
            string storageArea = "M3";
            string parentMBlockId = null;
            if (ioType == DPChannelIOTypeEnum.InputTypeStr)//输入
            {
                ioText = "IN";
                storageArea = "I";
                parentMBlockId = parentIMBlockId;
            }
            else if (ioType == DPChannelIOTypeEnum.OutputTypeStr)//输出
            {
                ioText = "OUT";
                storageArea = "Q";
                parentMBlockId = parentQMBlockId;
            }
            else
            { }

            //设置描述
            string groupName = parentGGroupName + "_" + ioText + "_" + position;
            // Both names follow parent_io_position: ParentGGroupName DP1, an input module and
            // Position 2 give DP1_IN_2; with a null ioText the concatenation treats null as empty
            // and yields DP1__2.
            string variableName = parentGVariableName + "_" + ioText + "_" + position;
            // Example: ParentDescription Line1 and Position 2 give Line1 IO(2); the description is
            // the same for every device type.
            string description = parentDescription + " IO(" + position + ")";
            // For TF_CI720 devices the module type name is inserted and the IO text moves to the
            // end, so DP1_IN_2 becomes DP1_DI16_2_IN for a DI16 module; FlushGroup repeats this
            // rule, so refreshed names match the added ones.
            if (deviceType == "TF_CI720")
            {
                groupName = parentGGroupName + "_" + moduleTypeName + "_" + position + "_" + ioText;
                variableName = parentGVariableName + "_" + moduleTypeName + "_" + position + "_" + ioText;
            }

            LoggerGUI.ShowMessage(string.Format(addGroupingText, name));

            //调用数据库模块添加DP扩展模块
            log.Debug("调用数据库模块添加DP扩展模块");
            // groupId is set only by the Success callback; if the add fails the error is rethrown,
            // so no global variable group or channels are added.
            string groupId = null;
            var addGroupParamJToken = new JObject();

            // The body carries the module's own fields plus the parent id; the token's Id is not
            // sent here but is used later to fetch the template channels.
            addGroupParamJToken["ParentId"] = parentId;
            addGroupParamJToken["Name"] = name;
            addGroupParamJToken["Category"] = category;
            addGroupParamJToken["ModuleType"] = moduleType;
            addGroupParamJToken["ModuleTypeName"] = moduleTypeName;
            // Position arrives as a string but is stored as an integer; int.Parse throws on a null
            // or non-numeric position before any request is made, so nothing is created for that
            // module.
            addGroupParamJToken["Position"] = int.Parse(position);
            addGroupParamJToken["SignalType"] = signalType;
            addGroupParamJToken["IOType"] = ioType;
            addGroupParamJToken["DataType"] = dataType;
            addGroupParamJToken["ChannelCount"] = channelCount;
            addGroupParamJToken["DOCount"] = doCount;
            addGroupParamJToken["DICount"] = diCount;
            addGroupParamJToken["AOCount"] = aoCount;
            addGroupParamJToken["AICount"] = aiCount;
            addGroupParamJToken["InputAddress"] = inputAddress;
            addGroupParamJToken["OutputAddress"] = outputAddress;
            addGroupParamJToken["OrderNumber"] = orderNumber;
            addGroupParamJToken["Description"] = description;
            // groupId is read after Request() returns, so every later step uses whatever the
            // Success callback stored by then.
            ServerClient.CreateRequest("/DP/AddGroup", addGroupParamJToken)
                .Success(groupIdObject => 
                {
                    log.Debug("数据库模块成功添加DP扩展模块");
                    // The as-cast leaves groupId null when the returned object is not a string.
                    groupId = groupIdObject as string;
                })
                .Error(ex => 
                {
                    log.Error(ex, "数据库模块未能成功添加DP扩展模块");
                    throw ex;
                })
                .Request();

            //调用全局变量模块添加全局变量分组
            log.Debug("调用全局变量模块添加全局变量分组");
            var addGVG = new JObject();
            // The global variable group is tied to the module through DataId, the key that
            // DeleteGroup and FlushGroup later use to delete and fetch it.
            addGVG["DataId"] = groupId;
            addGVG["Name"] = groupName;
            addGVG["Category"] = "DP";
            addGVG["Description"] = description;
            ServerClient.CreateRequest("/CALVOMEX/AddGroup", addGVG)
                .Success(_ =>
                {
                    log.Debug("全局变量模块成功添加全局变量分组");
                })
                .Error(ex =>
                {
                    // A failure here is only logged, so the channel steps below still run even
                    // when the group was not created.
                    log.Error(ex, "全局变量模块未能成功添加全局变量分组");
                })
                .Request();

            //调用数据模块获取DP通道模板列表
            log.Debug("调用数据模块获取DP通道模板列表");
            JArray channelJArray = null;
            // The template id from the input token selects the channel template list; a failed
            // call leaves channelJArray null, and then no channels are added.
            ServerClient.CreateRequest("/DP/Template/GetChannelList", id)
                .Success(channelListObject => 
                {
                    log.Debug("数据模块成功获取DP通道模板列表");
                    channelJArray = channelListObject as JArray;
                })
                .Error(ex => 
                {
                    log.Error(ex, "数据模块未能成功获取DP通道模板列表");
                })
                .Request();

            //如果DP通道模板列表不为空,则添加DP通道模板列表
            if (channelJArray != null && channelJArray.Count > 0)
            {
                var addChannelListParam = new JObject();

                // The module id is used both as the channel parent and as ParentGGroupId, the same
                // value sent as DataId above, not a value returned by /CALVOMEX/AddGroup.
                addChannelListParam["ParentId"] = groupId;
                // StorageArea and ParentMBlockId come from the IOType branch above, so all
                // channels of one module share one area and one block.
                addChannelListParam["StorageArea"] = storageArea;
                addChannelListParam["ParentMBlockId"] = parentMBlockId;

                addChannelListParam["ParentGGroupId"] = groupId;
                addChannelListParam["ParentGGroupName"] = groupName;
                // Channels receive variableName as the base for their own names, while groupName
                // is passed as the enclosing group name.
                addChannelListParam["ParentGVariableName"] = variableName;
                addChannelListParam["ParentDescription"] = description;

                ChannelService.AddChannelList(addChannelListParam, channelJArray);
            }

            log.Debug("添加完成");
            // Returns the new module id, or null when the Success callback stored no string.
            return groupId;
        }

        /// <summary>
        /// 删除DP扩展模块列表
        /// </summary>
        /// <param name="param">删除DP扩展模块列表的参数</param>
        public void DeleteGroupList(string param)
        {
            log.Debug("删除DP扩展模块列表...");

            //调用数据库模块获取需要删除的DP扩展模块列表
            log.Debug("调用数据库模块获取需要删除的DP扩展模块列表");
            JArray groupJArray = null;
            // param selects the modules to delete; an error is rethrown from the callback, and in
            // that case no module is deleted.
            ServerClient.CreateRequest("/DP/GetGroupList", param)
                .Success(groupListObject => 
                {
                    log.Debug("数据库模块成功获取需要删除的DP扩展模块列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error(ex => 
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的DP扩展模块列表");
                    throw ex;
                })
                .Request();

            //如果DP扩展模块列表不为空顺删除扩展模块
            if (groupJArray != null && groupJArray.Count > 0)
            {
                // Modules are deleted one at a time; a throw from one DeleteGroup leaves the rest
                // in place.
                foreach (var groupJToken in groupJArray)
                {
                    DeleteGroup(groupJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除DP扩展模块
        /// </summary>
        /// <param name="param">删除DP扩展模块的参数</param>
        public void DeleteGroup(JToken param)
        {
            // As in AddGroup, the translated text is a format string that takes the module name.
            string groupingText = LanguageHelper.Translate("${DP.Component.DeletingDPIOItem}");

            log.Debug("删除DP扩展模块...");

            //获取名
            var name = param.Value<string>("Name");
            LoggerGUI.ShowMessage(string.Format(groupingText, name));

            //获取Id
            var groupId = param.Value<string>("Id");

            //调用全局变量模块删除DP扩展模块的全局变量分组
            log.Debug("调用全局变量模块删除DP扩展模块的全局变量分组");
            // The global variable group is removed first and its error is rethrown, so on failure
            // the channels and the module record stay in place.
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", groupId)
                .Success(_ =>
                {
                    log.Debug("全局变量模块成功删除DP扩展模块的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量模块未能成功删除DP扩展模块的全局变量分组");
                    throw ex;
                })
                .Request();

            //调用通道服务删除DP通道列表
            ChannelService.DeleteChannelList(groupId);

            //调用数据库模块删除DP扩展模块
            log.Debug("调用数据库模块删除DP扩展模块");
            // The module record goes last, after its channels; a failure here is only logged.
            ServerClient.CreateRequest("/DP/DeleteGroup", groupId)
                .Success(_ => 
                {
                    log.Debug("数据库模块成功删除DP扩展模块");
                })
                .Error(ex => 
                {
                    log.Error(ex, "数据库模块未能成功删除DP扩展模块");
                })
                .Request();

            log.Debug("删除完成");
        }

        /// <summary>
        /// 刷新DP扩展模块列表
        /// </summary>
        /// <param name="flushGroupListParam">刷新DP扩展模块列表的参数</param>
        /// <param name="moduleJArray">DP扩展模块列表</param>
        public void FlushGroupList(JToken flushGroupListParam, JArray moduleJArray)
        {
            log.Debug("刷新DP扩展模块列表...");

            //逐个刷新DP扩展模块
            foreach (var moduleJToken in moduleJArray)
            {
                // All modules share the same flush parameters, so each derives its names and
                // description from the same parent values.
                FlushGroup(flushGroupListParam, moduleJToken);
            }

            log.Debug("刷新完成");
        }

        /// <summary>
        /// 刷新DP扩展模块
        /// </summary>
        /// <param name="flushGroupParam">刷新DP扩展模块的参数</param>
        /// <param name="moduleJToken">DP扩展模块</param>
        public void FlushGroup(JToken flushGroupParam, JToken moduleJToken)
        {
            log.Debug("刷新DP扩展模块...");

            //获取通讯设备类型
            var deviceType = flushGroupParam.Value<string>("DeviceType");
            //获取父级全局变量分组名
            var parentGGroupName = flushGroupParam.Value<string>("ParentGGroupName");
            //获取父级全局变量变量名
            var parentGVariableName = flushGroupParam.Value<string>("ParentGVariableName");
            //获取父级描述
            var parentDescription = flushGroupParam.Value<string>("ParentDescription");

            //获取Id
            var id = moduleJToken.Value<string>("Id");
            //获取类型名
            var moduleTypeName = moduleJToken.Value<string>("ModuleTypeName");
            //获取位置
            var position = moduleJToken.Value<string>("Position");
            //获取IO类型
            var ioType = moduleJToken.Value<string>("IOType");

            //根据IO类型设置文本
            string ioText = null;
            // Only the IO text is needed here; a refresh leaves storage area and block ids
            // unchanged.
            if (ioType == DPChannelIOTypeEnum.InputTypeStr)//输入
            {
                ioText = "IN";
            }
            else if (ioType == DPChannelIOTypeEnum.OutputTypeStr)//输出
            {
                ioText = "OUT";
            }
            else
            { }
            //设置描述
            string groupName = parentGGroupName + "_" + ioText + "_" + position;
            string variableName = parentGVariableName + "_" + ioText + "_" + position;
            string description = parentDescription + " IO(" + position + ")";
            // Names and description use the same rules as AddGroup, so a changed parent name or
            // description is carried down to the module.
            if (deviceType == "TF_CI720")
            {
                groupName = parentGGroupName + "_" + moduleTypeName + "_" + position + "_" + ioText;
                variableName = parentGVariableName + "_" + moduleTypeName + "_" + position + "_" + ioText;
            }

            //调用数据库模块修改DP扩展模块
            log.Debug("调用数据库模块修改DP扩展模块");
            var updateGroupParamJToken = new JObject();
            // The module is identified by ModuleId, and only its description changes.
            updateGroupParamJToken["ModuleId"] = id;
            updateGroupParamJToken["Description"] = description;
            ServerClient.CreateRequest("/DP/UpdateGroup", updateGroupParamJToken)
                .Success(_ => 
                {
                    log.Debug("数据库模块成功修改DP扩展模块");
                })
                .Error(ex => 
                {
                    // A failed update is wrapped in a new Exception that carries the original as
                    // inner exception, which ends the refresh of this module.
                    throw new Exception("数据库模块未能成功修改DP扩展模块", ex);
                })
                .Request();

            //调用全局变量模块获取DP扩展模块的全局变量分组
            log.Debug("获取DP扩展模块的全局变量分组");
            JToken gVariableJToken = null;
            // The group is looked up by the module id, the DataId it was created with in AddGroup.
            ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", id)
                .Success(gVariableObject => 
                {
                    log.Debug("成功获取DP扩展模块的全局变量分组");
                    gVariableJToken = gVariableObject as JToken;
                })
                .Error(ex => 
                {
                    // A failed lookup is turned into an exception, so the group update below is
                    // not attempted.
                    throw new Exception("无法获取DP扩展模块的全局变量分组", ex);
                })
                .Request();

            //调用全局变量模块修改DP扩展模块的全局变量分组
            log.Debug("修改DP扩展模块的全局变量分组");
            // The fetched group object is edited in place and sent back whole, so fields other
            // than Name and Description return as received.
            gVariableJToken["Name"] = groupName;
            gVariableJToken["Description"] = description;
            ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", gVariableJToken)
                .Success(_ => 
                {
                    log.Debug("成功修改DP扩展模块的全局变量分组");
                })
                .Error(ex => 
                {
                    throw new Exception("无法修改DP扩展模块的全局变量分组", ex);
                })
                .Request();

            //调用数据库模块获取需要刷新的DP通道列表
            log.Debug("调用数据库模块获取需要刷新的DP通道列表");
            JArray channelJArray = null;
            // This fetches the channels stored under the module, not the template list that
            // AddGroup reads.
            ServerClient.CreateRequest("/DP/GetChannelList", id)
                .Success(channelListObject => 
                {
                    log.Debug("数据库模块成功获取需要刷新的DP通道列表");
                    channelJArray = channelListObject as JArray;
                })
                .Error(ex => 
                {
                    // A failed channel list fetch is only logged; the module and its group keep
                    // their updates while the channels are skipped.
                    log.Error(ex, "数据库模块未能成功获取需要刷新的DP通道列表");
                })
                .Request();

            //如果DP通道列表不为空，则刷新DP扩展模块下的DP通道列表
            if (channelJArray != null && channelJArray.Count > 0)
            {
                var flushChannelListParam = new JObject();

                // Only the parent id and the values a refresh recomputes are passed; no storage
                // area or block ids are sent.
                flushChannelListParam["ParentId"] = id;

                flushChannelListParam["ParentGVariableName"] = variableName;
                flushChannelListParam["ParentDescription"] = description;

                ChannelService.FlushChannelList(flushChannelListParam, channelJArray);
            }

            log.Debug("刷新完成");
        }

        #endregion
    }
}
