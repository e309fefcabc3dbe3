/*
 * Manages IO extension modules under a parent by chaining calls on the event server client. Each
 * step builds a JObject request, runs it through CreateRequest, Success, Error and Request, and
 * reads the result that the success callback stored in a captured local. AddModule creates the
 * module record, claims a position, a memory group pointer and a memory group, adds a global
 * variable group and hands the channels to the channel service. DeleteGroup releases the same
 * kinds of resources and removes the record last. The flush and update methods recompute names and
 * descriptions from the parent and the position, and push them to the module record, the global
 * variable group and the channel list. GenerateIOCNameAndDesc supplies the parent name and
 * description whenever a caller leaves them empty.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Registers the class under the service name DataLinkChannelGroupService and the
    /// IDataLinkChannelGroupService interface type.
    /// </summary>
    [AppService(
        Names = new string[] { "DataLinkChannelGroupService" },
        Types = new Type[] { typeof(IDataLinkChannelGroupService) }
    )]
    public class DataLinkChannelGroupServiceImpl : IDataLinkChannelGroupService
    {
        // Carries every server call in this class. Each call is built with CreateRequest, given a
        // success and an error callback, and sent with Request.
        [AppResource]
        public IEventServerClient ServerClient;

        // Receives channel work for a module. AddModule passes the new channels to AddChannelList,
        // and FlushModule and UpdateModule call FlushChannelList after a module is renamed.
        [AppResource("DataLinkChannelService")]
        public IDataLinkChannelService DataLinkChannelService;

        // Turns the ${...} resource keys used for the user-facing progress messages into display
        // text.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // Shows progress text to the user, separate from the debug log below.
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        // Static NLog logger named after this class, shared by every instance.
        private static Logger log = LogManager.GetCurrentClassLogger();
        // Adds every module in moduleJArray under one parent. The parent name and description are
        // resolved at most once here, then handed to AddModule in a fresh token. The ids that
        // AddModule returns are not collected.
        public void AddModuleList(JToken param, JArray moduleJArray)
        {
            log.Debug("添加扩展模块列表...");

            // ParentId is always needed: GenerateIOCNameAndDesc keys its lookups on it, and each
            // module is created under it.
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");

            // An empty or missing parent name triggers a lookup of both the name and the
            // description. A description given without a name is replaced by the generated one.
            if (parentName == null || parentName.Length < 1)
            {
                JToken nameAndDescToken = GenerateIOCNameAndDesc(parentId);
                parentName = nameAndDescToken.Value<string>("ParentName");
                parentDescription = nameAndDescToken.Value<string>("ParentDescription");
            }

            // GenerateIOCNameAndDesc always returns a name beginning with "A", so this token
            // carries a non-empty ParentName and AddModule skips its own lookup for every module.
            JToken groupNameAndDescJToken = new JObject();
            groupNameAndDescJToken["ParentId"] = parentId;
            groupNameAndDescJToken["ParentName"] = parentName;
            groupNameAndDescJToken["ParentDescription"] = parentDescription;

            foreach (JToken moduleJToken in moduleJArray)
            {
                AddModule(groupNameAndDescJToken, moduleJToken);
            }

            log.Debug("添加完成");
        }

        // Creates one module and all of its resources, then returns the id that
        // /ChannelGroup/AddGroup handed to the success callback. If that callback did not run or
        // got a non-string, moduleId stays null. Every later step reads values that earlier
        // callbacks stored in captured locals, so the steps must keep this order.
        public string AddModule(JToken param, JToken moduleJToken)
        {
            // The translated text is used below as a composite format string, with the module name
            // as argument {0}.
            string loggerMessage = LanguageHelper.Translate("${P700.Component.ChannelGroup.AddIOItem}");

            log.Debug("添加扩展模块...");

            string moduleId = null;

            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");

            // Same parent fallback as in AddModuleList. The lookup runs only when AddModule is
            // called directly without a parent name.
            if (parentName == null || parentName.Length < 1)
            {
                JToken nameAndDescToken = GenerateIOCNameAndDesc(parentId);
                parentName = nameAndDescToken.Value<string>("ParentName");
                parentDescription = nameAndDescToken.Value<string>("ParentDescription");
            }

            string moduleCategory = moduleJToken.Value<string>("Category");
            string orignalName = moduleJToken.Value<string>("Name");
            string moduleType = moduleJToken.Value<string>("ModuleType");
            string moduleTypeName = moduleJToken.Value<string>("ModuleTypeName");

            string positionName = moduleJToken.Value<string>("PositionName");
            string positionId = moduleJToken.Value<string>("PositionId");

            int doCount = moduleJToken.Value<int>("DOCount");
            int diCount = moduleJToken.Value<int>("DICount");
            int aoCount = moduleJToken.Value<int>("AOCount");
            int aiCount = moduleJToken.Value<int>("AICount");

            // The "as" cast yields null when ChannelList is missing or is not an array. The check
            // before the channel step handles that case.
            JArray channelArray = moduleJToken["ChannelList"] as JArray;

            string storageArea = null;
            string signalType = null;
            string iOType = null;

            if (moduleCategory == "DI")
            {
                storageArea = "I";
                signalType = "2";
                iOType = "1";
            }
            else if (moduleCategory == "AI")
            {
                storageArea = "I";
                signalType = "1";
                iOType = "1";
            }
            else if (moduleCategory == "DO")
            {
                storageArea = "Q";
                signalType = "2";
                iOType = "2";
            }
            else if (moduleCategory == "AO")
            {
                storageArea = "Q";
                signalType = "1";
                iOType = "2";
            }
            else
            {
                // Any other category, null included, falls back to area M3 with signal type 2 and
                // IO type 1. DeleteGroup applies the same fallback so that it finds the same
                // pointer.
                storageArea = "M3";
                signalType = "2";
                iOType = "1";
            }

            // 获取扩展模块的位置
            if (positionId == null || positionId.Length < 1)
            {
                log.Debug("获取扩展模块的位置");

                #region 成功获取扩展模块的位置回调
                // Overwrites both captured locals, so the names built below use the name the
                // server reports. It is not the one passed in.
                Action<object> successCallback = new Action<object>((object positionObject) =>
                {
                    log.Debug("成功获取扩展模块的位置");

                    JToken positionJToken = positionObject as JToken;

                    positionId = positionJToken.Value<string>("Id");
                    positionName = positionJToken.Value<string>("Name");
                });
                #endregion

                #region 无法获取扩展模块的位置回调
                // Wraps the server error with the step's message. Whether this reaches the caller
                // of AddModule depends on how the client invokes the callback.
                Action<Exception> errorCallbak = new Action<Exception>((Exception ex) =>
                {
                    throw new Exception("无法获取扩展模块的位置", ex);
                });
                #endregion

                // An empty name or "0" asks for any free IOModule resource under the parent. Any
                // other name asks for that specific resource by key.
                if (positionName == null || positionName.Length < 1 || positionName == "0" /*自动分配*/)
                {
                    JToken positionParamJToken = new JObject();

                    positionParamJToken["ParentId"] = parentId;
                    positionParamJToken["Category"] = "IOModule";

                    // Only ParentId and Category are sent, so the server chooses which free
                    // position to return.
                    ServerClient.CreateRequest("/Position/GetFreeResource", positionParamJToken)
                        .Success(successCallback)
                        .Error(errorCallbak).Request();
                }
                else
                {
                    JToken positionParamJToken = new JObject();

                    positionParamJToken["ParentId"] = parentId;
                    positionParamJToken["Category"] = "IOModule";
                    positionParamJToken["Name"] = positionName;

                    // Name is added to the same parameters so that the server can return the
                    // resource for that exact position.
                    ServerClient.CreateRequest("/Position/GetResourceByKey", positionParamJToken)
                        .Success(successCallback)
                        .Error(errorCallbak).Request();
                }
            }

            // PadLeft only pads to two characters. For example, ModuleTypeName "DI16" and position
            // "3" give "DI16_03", and position "12" stays "DI16_12".
            string groupNameSuffix = moduleTypeName + "_" + positionName.PadLeft(2, '0');
            // Continuing the example, a parent named "A01_X" gives the global group name
            // "A01_X_DI16_03" and a parent description "LOC(1)" gives "LOC(1) IO(3)".
            string groupName = parentName + "_" + groupNameSuffix;
            string groupDescription = parentDescription + " IO(" + positionName + ")";

            // 生成扩展模块的名称
            if (orignalName == null || orignalName.Length < 1)
            {
                // A module with no name of its own takes the suffix, for example "DI16_03". The
                // full group name is used only for the global variable group.
                orignalName = groupNameSuffix;
            }

            // Formats the message after the name is settled, so the user sees the default name
            // when none was given.
            loggerMessage = string.Format(loggerMessage, orignalName);
            LoggerGUI.ShowMessage(loggerMessage);

            log.Debug("调用数据库模块添加扩展模块");

            // 调用数据库模块添加扩展模块
            JToken groupJToken = new JObject();

            // Builds the module record from the input values. The counts are copied as read from
            // the module token.
            groupJToken["ParentId"] = parentId;
            groupJToken["Name"] = orignalName;
            groupJToken["Category"] = moduleCategory;

            groupJToken["ModuleType"] = moduleType;
            groupJToken["ModuleTypeName"] = moduleTypeName;

            groupJToken["DOCount"] = doCount;
            groupJToken["DICount"] = diCount;
            groupJToken["AOCount"] = aoCount;
            groupJToken["AICount"] = aiCount;
            groupJToken["Status"] = 1;
            groupJToken["Description"] = groupDescription;
            
            #region 成功添加扩展模块的回调
            // Stores the new id. Every resource claimed below is tied to this id through DataId,
            // so this request must come before all of them.
            Action<object> addGroupSuccessCallbak = new Action<object>((object moduleIdObject) =>
            {
                log.Debug("数据库模块成功添加扩展模块");

                moduleId = moduleIdObject as string;
            });
            #endregion

            #region 未能添加扩展模块的回调
            Action<Exception> addGroupErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功添加扩展模块", ex);
            });
            #endregion

            // Creates the module record first. Without the id it returns, the position, pointer
            // and group requests below would carry a null DataId.
            ServerClient.CreateRequest("/ChannelGroup/AddGroup", groupJToken)
                .Success(addGroupSuccessCallbak)
                .Error(addGroupErrorCallback)
                .Request();

            // 分配扩展模块的位置
            log.Debug("分配扩展模块的位置");

            // Ties the position resource, whether chosen by the server or passed in, to the new
            // module id.
            JToken resourceJToken = new JObject();

            resourceJToken["ResourceId"] = positionId;
            resourceJToken["DataId"] = moduleId;


            #region 成功分配扩展模块的位置的回调
            Action<object> allocResourceSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("成功分配扩展模块的位置");
            });
            #endregion

            #region 未能分配扩展模块的位置的回调
            // Unlike most error callbacks here, this one does not pass the server exception on as
            // the inner exception.
            Action<Exception> allocResourceErrorCallbak = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("未能成功分配扩展模块的位置");
            });
            #endregion

            ServerClient.CreateRequest("/Position/AllocResource", resourceJToken)
                .Success(allocResourceSuccessCallback)
                .Error(allocResourceErrorCallbak)
                .Request();

            // 获取扩展块的内存分组指针
            log.Debug("获取扩展模块的内存分组指针");

            // Filled by the success callback and read right after Request returns. If the callback
            // has not run by then, the Value call below dereferences null.
            JToken pointerJToken = null;

            #region 成功获取扩展模块的内存分组指针的回调
            Action<object> getFreePointerSuccessCallback = new Action<object>((object pointerObject) =>
            {
                log.Debug("成功获取扩展模块的内存分组指针");

                pointerJToken = pointerObject as JToken;
            });
            #endregion

            #region 未能获取扩展模块的内存分组指针的回调
            Action<Exception> getFreePointerErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块的内存分组指针", ex);
            });
            #endregion

            // Asks for a free IOModule pointer in the storage area chosen by category, under the
            // same parent as the module.
            JToken pointerParamJToken = new JObject();
            pointerParamJToken["ParentId"] = parentId;
            pointerParamJToken["StorageArea"] = storageArea;
            pointerParamJToken["PointerType"] = "IOModule";

            ServerClient.CreateRequest("/TMMM/GetFreePointer", pointerParamJToken)
                .Success(getFreePointerSuccessCallback)
                .Error(getFreePointerErrorCallback)
                .Request();

            // The pointer id is needed both to allocate the pointer and, as DataId, to find its
            // memory group.
            string pointerId = pointerJToken.Value<string>("Id");

            // 分配扩展模块的内存分组指针
            log.Debug("分配扩展模块的内存分组指针");

            #region 成功分配扩展模块的内存分组指针
            Action<object> allocPointerSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("成功分配扩展模块的内存分组指针");
            });
            #endregion

            #region 未能成功分配扩展模块的内存分组指针
            Action<Exception> allocPointerErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法分配扩展模块的内存分组指针", ex);
            });
            #endregion

            // Binds the pointer to the module id. DeleteGroup later finds it again through
            // /TMMM/GetPointerByDataId.
            JToken allocPointerJToken = new JObject();
            allocPointerJToken["PointerId"] = pointerId;
            allocPointerJToken["DataId"] = moduleId;

            ServerClient.CreateRequest("/TMMM/AllocPointer", allocPointerJToken)
                .Success(allocPointerSuccessCallback)
                .Error(allocPointerErrorCallback)
                .Request();

            // 获取扩展模块的内存分组
            log.Debug("获取扩展模块的内存分组");

            JToken mBlockJToken = null;

            #region 成功扩展模块的内存分组的回调
            Action<object> getGroupByKeySuccessCallbak = new Action<object>((object mBlockObject) =>
            {
                log.Debug("成功获取扩展模块的内存分组");

                mBlockJToken = mBlockObject as JToken;
            });
            #endregion

            #region 未能获取扩展模块的内存分组回调
            Action<Exception> getGroupByKeyErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块的内存分组", ex);
            });
            #endregion

            // The memory group is looked up with the pointer id as DataId, in the same storage
            // area and with the IOModule category.
            JToken getGroupByKeyParamJToken = new JObject();
            getGroupByKeyParamJToken["DataId"] = pointerId;
            getGroupByKeyParamJToken["StorageArea"] = storageArea;
            getGroupByKeyParamJToken["Category"] = "IOModule";

            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getGroupByKeyParamJToken)
                .Success(getGroupByKeySuccessCallbak)
                .Error(getGroupByKeyErrorCallback)
                .Request();

            // The module's memory group id becomes either the parent of the AI sub-groups or, for
            // other categories, the channel group itself.
            string mBlockId = mBlockJToken.Value<string>("Id");
            string channelMBlockId = null;
            string channelStatusMBlockId = null;

            // AI modules get two child groups under the module's memory group: a channel group of
            // size 128 and a channel status group of size 8. Both are tied to the module id.
            if (moduleCategory == "AI")
            {
                // 给扩展模块添加通道的内存分组
                log.Debug("添加通道内存分组");

                #region 成功添加通道内存分组的回调
                Action<object> addChannelMBlockSuccessCallback = new Action<object>((object channelMBlockIdObject) =>
                {
                    log.Debug("成功添加通道内存分组");

                    // AppendGroup's result is taken as the new group id. A non-string result
                    // leaves channelMBlockId null.
                    channelMBlockId = channelMBlockIdObject as string;
                });
                #endregion

                #region 未能添加通道内存分组的回调
                Action<Exception> addChannelMBlockErrorCallback = new Action<Exception>((Exception ex) =>
                {
                    throw new Exception("无法添加通道内存分组", ex);
                });
                #endregion

                JToken addChannelGroupJToken = new JObject();
                addChannelGroupJToken["ParentId"] = mBlockId;
                addChannelGroupJToken["DataId"] = moduleId;
                addChannelGroupJToken["Size"] = 128;
                addChannelGroupJToken["StorageArea"] = storageArea;
                addChannelGroupJToken["Category"] = "Channel";
                addChannelGroupJToken["Description"] = "Channel Variable Group";

                // Both AppendGroup calls send the same storage area, so the children stay in the
                // area of their parent group.
                ServerClient.CreateRequest("/TMMM/AppendGroup", addChannelGroupJToken)
                    .Success(addChannelMBlockSuccessCallback)
                    .Error(addChannelMBlockErrorCallback)
                    .Request();

                // 给扩展模块添加通道故障标志变量的内存分组
                log.Debug("添加通道故障标志变量的内存分组");

                #region 成功添加通道故障标志变量的内存分组的回调
                Action<object> addChannelStatusMBlockCallback = new Action<object>((object channelStatusMBlockIdObject) =>
                {
                    log.Debug("成功添加通道故障标志变量的内存分组");

                    channelStatusMBlockId = channelStatusMBlockIdObject as string;
                });
                #endregion

                #region 未能添加通道故障标志变量的内存分组的回调
                Action<Exception> addChannelStatusMBlockErrorCallback = new Action<Exception>((Exception ex) =>
                {
                    // This error callback drops the inner server exception and keeps only its own
                    // message.
                    throw new Exception("无法添加通道故障标志变量的内存分组");
                });
                #endregion

                JToken addChannelStatusGroupJToken = new JObject();
                addChannelStatusGroupJToken["ParentId"] = mBlockId;
                addChannelStatusGroupJToken["DataId"] = moduleId;
                addChannelStatusGroupJToken["Size"] = 8;
                addChannelStatusGroupJToken["StorageArea"] = storageArea;
                addChannelStatusGroupJToken["Category"] = "ChannelStatus";
                addChannelStatusGroupJToken["Description"] = "Channel Fault Flag Variable Group";

                ServerClient.CreateRequest("/TMMM/AppendGroup", addChannelStatusGroupJToken)
                    .Success(addChannelStatusMBlockCallback)
                    .Error(addChannelStatusMBlockErrorCallback)
                    .Request();
            }
            else
            {
                // Non-AI modules use the module's memory group directly for channels.
                // channelStatusMBlockId stays null and is passed on as such.
                channelMBlockId = mBlockId;
            }

            // 添加全局变量分组
            log.Debug("添加扩展模块的全局变量分组");

            #region 成功添加扩展模块的全局变量分组的回调
            Action<object> addGroupAGroupSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("成功添加扩展模块的全局变量分组");
            });
            #endregion

            #region 无法添加扩展模块的全局变量分组的回调
            Action<Exception> addGroupAGroupErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法添加扩展模块的全局变量分组", ex);
            });
            #endregion

            // The global variable group is keyed by the module id as DataId. FlushModule,
            // UpdateModule and both delete paths find or remove it with that id.
            JToken gGroupJToken = new JObject();
            gGroupJToken["DataId"] = moduleId;
            gGroupJToken["Name"] = groupName;
            gGroupJToken["Category"] = "IOModule";
            gGroupJToken["Description"] = groupDescription;

            ServerClient.CreateRequest("/CALVOMEX/AddGroup", gGroupJToken)
                .Success(addGroupAGroupSuccessCallback)
                .Error(addGroupAGroupErrorCallback)
                .Request();

            // Channels are added only when the input carried a non-empty ChannelList.
            if (channelArray != null && channelArray.Count > 0)
            {
                // 添加通道列表和访问点列表
                log.Debug("添加通道列表");

                JToken channelParamJToken = new JObject();

                // The module id serves as both ParentId and GGroupId, because the global variable
                // group was created with the module id as its DataId.
                channelParamJToken["ParentId"] = moduleId;
                channelParamJToken["ParentName"] = groupName;
                channelParamJToken["ParentDescription"] = groupDescription;
                channelParamJToken["GGroupId"] = moduleId;
                channelParamJToken["GGroupName"] = groupName;
                channelParamJToken["ModuleCategory"] = moduleCategory;
                channelParamJToken["ModuleType"] = moduleType;
                channelParamJToken["SignalType"] = signalType;
                channelParamJToken["IOType"] = iOType;
                channelParamJToken["StorageArea"] = storageArea;
                channelParamJToken["ChannelMBlockId"] = channelMBlockId;
                // Null for every category except AI, which is the only one that creates a status
                // group.
                channelParamJToken["ChannelStatusMBlockId"] = channelStatusMBlockId;

                DataLinkChannelService.AddChannelList(channelParamJToken, channelArray);
            }
            else
            {
                // When there are no channels the method only logs. The record, position, pointer
                // and groups created above stay in place and the id is still returned.
                log.Error("无法获取需要添加的扩展模块的通道列表");
            }

            log.Debug("添加完成");

            // Returns null if the AddGroup success callback never stored an id.
            return moduleId;
        }

        // Refreshes the name and description of every module under a parent. ParentName and
        // ParentDescription are used exactly as given. Unlike AddModuleList, there is no fallback
        // to GenerateIOCNameAndDesc here.
        public void FlushModuleList(JToken param)
        {
            log.Debug("刷新扩展模块列表...");

            string parentId = param.Value<string>("ParentId");

            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");

            log.Debug("获取扩展模块列表");

            JArray moduleJArray = null;

            #region 成功获取扩展模块列表的回调
            Action<object> successCallback = new Action<object>((object moduleListObject) =>
            {
                moduleJArray = moduleListObject as JArray;
            });
            #endregion

            #region 无法获取扩展模块列表的回调
            Action<Exception> errorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块列表", ex);
            });
            #endregion

            // The parent id goes out as a bare string and not as a JObject, unlike most requests
            // here.
            ServerClient.CreateRequest("/ChannelGroup/GetGroupList", parentId)
                .Success(successCallback)
                .Error(errorCallback)
                .Request();

            // A null or empty list only logs a warning, so a parent without modules is not treated
            // as an error.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                // One parameter token is shared by every module, because FlushModule only reads
                // from it.
                JToken moduleParamJToken = new JObject();

                moduleParamJToken["ParentId"] = parentId;
                moduleParamJToken["ParentName"] = parentName;
                moduleParamJToken["ParentDescription"] = parentDescription;

                foreach (JToken moduleJToken in moduleJArray)
                {
                    log.Debug("刷新扩展模块");

                    FlushModule(moduleParamJToken, moduleJToken);
                }
            }
            else
            {
                log.Warn("未能成功获取扩展模块列表");
            }

            log.Debug("刷新完成");
        }

        // Recomputes one existing module's description and its global group's name and description
        // from its current position, then refreshes its channels. The module token must carry Id
        // and Name as read from the server.
        public void FlushModule(JToken param, JToken moduleJToken)
        {
            log.Debug("刷新扩展模块...");

            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");

            string moduleId = moduleJToken.Value<string>("Id");
            string orignalName = moduleJToken.Value<string>("Name");
            string moduleCategory = moduleJToken.Value<string>("Category");
            string moduleType = moduleJToken.Value<string>("ModuleType");
            string moduleTypeName = moduleJToken.Value<string>("ModuleTypeName");

            log.Debug("获取扩展模块的位置");

            JToken positionJToken = null;

            #region 成功获取扩展模块的位置的回调
            Action<object> getPositionSuccessCallback = new Action<object>((object positionObject) =>
            {
                log.Debug("成功获取扩展模块的位置");

                positionJToken = positionObject as JToken;
            });
            #endregion

            #region 未能获取扩展模块的位置的回调
            Action<Exception> getPositionErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块的位置", ex);
            });
            #endregion

            JToken positionParamJToken = new JObject();
            positionParamJToken["ParentId"] = parentId;
            positionParamJToken["Category"] = "IOModule";
            positionParamJToken["DataId"] = moduleId;

            // Finds the module's current position through the module id that AddModule or
            // UpdateModule tied to it with AllocResource.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionParamJToken)
                .Success(getPositionSuccessCallback)
                .Error(getPositionErrorCallback)
                .Request();

            string positionName = positionJToken.Value<string>("Name");

            // Same naming scheme as in AddModule. For example, ModuleTypeName "AO4" at position
            // "7" gives the suffix "AO4_07".
            string groupNameSuffix = moduleTypeName + "_" + positionName.PadLeft(2, '0');
            string groupName = parentName + "_" + groupNameSuffix;
            string groupDescription = parentDescription + " IO(" + positionName + ")";

            log.Debug("调用数据库模块修改扩展模块");

            // The module keeps its stored Name, written back unchanged. Only the Description
            // follows the position.
            moduleJToken["Name"] = orignalName;
            moduleJToken["Description"] = groupDescription;

            #region 成功修改扩展模块的回调
            Action<object> updateGroupSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("数据库模块成功修改扩展模块");
            });
            #endregion

            #region 未能成功修改扩展模块的回调
            Action<Exception> updateGroupErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功修改扩展模块", ex);
            });
            #endregion

            // Sends the whole module token back, so any other fields it carried are saved as they
            // were.
            ServerClient.CreateRequest("/ChannelGroup/UpdateGroup", moduleJToken)
                .Success(updateGroupSuccessCallback)
                .Error(updateGroupErrorCallback)
                .Request();

            log.Debug("获取扩展模块的全局变量分组");

            JToken gVariableJToken = null;

            #region 成功获取扩展模块的全局变量分组的回调
            Action<object> getGGroupByDataSuccessCallback = new Action<object>((object gVariableObject) =>
            {
                log.Debug("成功获取扩展模块的全局变量分组");

                gVariableJToken = gVariableObject as JToken;
            });
            #endregion

            #region 无法获取扩展模块的全局变量分组的回调
            Action<Exception> getGGroupByDataErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块的全局变量分组", ex);
            });
            #endregion

            // The module id alone identifies the global variable group, because it was created
            // with that id as DataId.
            ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", moduleId)
                .Success(getGGroupByDataSuccessCallback)
                .Error(getGGroupByDataErrorCallback)
                .Request();

            log.Debug("修改扩展模块的全局变量分组");

            // Unlike the module record, the global group is renamed to the full parent-prefixed
            // group name.
            gVariableJToken["Name"] = groupName;
            gVariableJToken["Description"] = groupDescription;

            #region 成功修改扩展模块的全局变量分组的回调
            Action<object> updateGGroupSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("成功修改扩展模块的全局变量分组");
            });
            #endregion

            #region 无法修改扩展模块的全局变量分组的回调
            Action<Exception> updateGGroupErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法修改扩展模块的全局变量分组", ex);
            });
            #endregion

            ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", gVariableJToken)
                .Success(updateGGroupSuccessCallback)
                .Error(updateGGroupErrorCallback)
                .Request();


            // 刷新扩展模块的通道列表
            log.Debug("刷新通道列表");

            // The channel refresh gets the module id and the new names. Signal type, IO type and
            // memory group ids are not sent, unlike when channels are added.
            JToken channelParamJToken = new JObject();
            channelParamJToken["ParentId"] = moduleId;
            channelParamJToken["ParentName"] = groupName;
            channelParamJToken["ParentDescription"] = groupDescription;
            channelParamJToken["ModuleCategory"] = moduleCategory;
            channelParamJToken["ModuleType"] = moduleType;

            DataLinkChannelService.FlushChannelList(channelParamJToken);

            log.Debug("刷新完成");
        }

        // Updates one module's name and description, then moves it to a new position when
        // PositionId differs from the current one. The move frees the old position, allocates the
        // new one, renames the global group and refreshes the channels.
        public void UpdateModule(JToken param)
        {
            log.Debug("修改扩展模块的位置...");

            string moduleId = param.Value<string>("ModuleId");
            string orignalName = param.Value<string>("Name");
            // PositionName is used directly to build the names below, so the caller must supply it
            // together with PositionId.
            string positionName = param.Value<string>("PositionName");
            string positionId = param.Value<string>("PositionId");

            log.Debug("调用数据库模块获取需要修改的扩展模块");

            JToken moduleJToken = null;

            #region 成功获取需要修改的扩展模块回调
            Action<Object> getGroupSuccessCallback = new Action<object>((object moduleObject) =>
            {
                log.Debug("数据库模块成功获取需要修改的扩展模块");

                moduleJToken = moduleObject as JToken;
            });
            #endregion

            #region 未能成功获取需要修改的扩展模块回调
            Action<Exception> getGroupErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功获取需要修改的扩展模块", ex);
            });
            #endregion

            // Fetches the stored module, which supplies the category, the type name and the parent
            // id that the request does not carry.
            ServerClient.CreateRequest("/ChannelGroup/GetGroup", moduleId)
                .Success(getGroupSuccessCallback)
                .Error(getGroupErrorCallback)
                .Request();

            string moduleCategory = moduleJToken.Value<string>("Category");
            string moduleType = moduleJToken.Value<string>("ModuleType");
            string moduleTypeName = moduleJToken.Value<string>("ModuleTypeName");

            string parentId = moduleJToken.Value<string>("ParentId");
            // For example, ModuleTypeName "DI16" and PositionName "5" give "DI16_05". It is used
            // both as the default module name and as the group name suffix.
            string positionNamePrefix = moduleTypeName + "_" + positionName.PadLeft(2, '0');

            log.Debug("获取扩展模块父项的名称和备注");

            // 获取扩展模块父项的名称和备注
            JToken nameAndDescJToken = GenerateIOCNameAndDesc(parentId);
            string parentName = nameAndDescJToken.Value<string>("ParentName");
            string parentDescription = nameAndDescJToken.Value<string>("ParentDescription");

            string groupDescription = parentDescription + " IO(" + positionName + ")";

            // An empty Name in the request resets the module name to the position-based default
            // and does not keep the stored one.
            if (orignalName == null || orignalName.Length < 1)
            {
                orignalName = positionNamePrefix;
            }

            log.Debug("调用数据库模块修改扩展模块");

            moduleJToken["Name"] = orignalName;
            moduleJToken["Description"] = groupDescription;

            // The record is updated before the position comparison, so its Name and Description
            // change even when the position stays the same.
            ServerClient.CreateRequest("/ChannelGroup/UpdateGroup", moduleJToken)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功修改扩展模块");
                })
                .Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功修改扩展模块", ex);
                })
                .Request();

            // 获取扩展模块旧的的位置
            log.Debug("获取扩展模块的旧的位置");

            // Stays null if the success callback does not run. A null old id then differs from any
            // non-null requested id.
            string oldPositionId = null;

            #region 成功获取扩展模块旧的位置的回调
            Action<object> getOldPositionSuccessCallback = new Action<object>((object oldPositionObject) =>
            {
                log.Debug("成功获取扩展模块的旧的位置");

                JToken oldPositionJToken = oldPositionObject as JToken;

                oldPositionId = oldPositionJToken.Value<string>("Id");
            });
            #endregion

            #region 未能获取扩展模块旧的位置的回调
            Action<Exception> getOldPositionErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块的旧的位置", ex);
            });
            #endregion

            JToken oldPositionParamJToken = new JObject();
            oldPositionParamJToken["ParentId"] = parentId;
            oldPositionParamJToken["Category"] = "IOModule";
            oldPositionParamJToken["DataId"] = moduleId;

            ServerClient.CreateRequest("/Position/GetResourceByDataId", oldPositionParamJToken)
                .Success(getOldPositionSuccessCallback)
                .Error(getOldPositionErrorCallback)
                .Request();

            // String != compares values, so an unchanged position, the same id string, skips the
            // whole move and the global group rename.
            if (oldPositionId != positionId)
            {
                // 释放旧的位置
                log.Debug("释放扩展模块的旧的位置");

                #region 成功释放扩展模块旧的位置的回调
                Action<object> freeResourceSuccessCallback = new Action<object>((object _) =>
                {
                    log.Debug("成功释放扩展模块的旧的位置");
                });
                #endregion

                #region 无法释放扩展模块旧的位置的回调
                Action<Exception> freeResourceErrorCallback = new Action<Exception>((Exception ex) =>
                {
                    throw new Exception("无法释放扩展模块的旧的位置", ex);
                });
                #endregion

                // The old position is freed before the new one is allocated, so a module that ends
                // up holding two resources at once is avoided.
                ServerClient.CreateRequest("/Position/FreeResource", oldPositionId)
                    .Success(freeResourceSuccessCallback)
                    .Error(freeResourceErrorCallback)
                    .Request();

                // 分配位置
                log.Debug("分配扩展模块位置");

                #region 成功分配扩展模块位置的回调
                Action<object> allocResourceSuccessCallback = new Action<object>((object _) =>
                {
                    log.Debug("成功分配扩展模块位置");
                });
                #endregion

                #region 未能成功分配扩展模块位置的回调
                Action<Exception> allocResourceErrorCallback = new Action<Exception>((Exception ex) =>
                {
                    throw new Exception("无法分配扩展模块位置", ex);
                });
                #endregion

                JToken allocResourceJToken = new JObject();
                allocResourceJToken["ResourceId"] = positionId;
                // Binds the requested position to this module, so later GetResourceByDataId calls
                // return it.
                allocResourceJToken["DataId"] = moduleId;

                ServerClient.CreateRequest("/Position/AllocResource", allocResourceJToken)
                    .Success(allocResourceSuccessCallback)
                    .Error(allocResourceErrorCallback)
                    .Request();

                // 修改全局变量分组的名称和备注
                string groupName = parentName + "_" + positionNamePrefix;

                log.Debug("获取扩展模块的全局变量分组");

                JToken gGroupJToken = null;

                #region 成功获取扩展模块的全局变量分组的回调
                Action<object> getGGroupByDataIdSuccessCallback = new Action<object>((object gGroupObject) =>
                {
                    log.Debug("成功获取扩展模块的全局变量分组");

                    gGroupJToken = gGroupObject as JToken;
                });
                #endregion

                #region 无法获取扩展模块的全局变量分组的回调
                Action<Exception> getGGroupByDataIdErrorCallback = new Action<Exception>((Exception ex) =>
                {
                    throw new Exception("无法获取扩展模块的全局变量分组", ex);
                });
                #endregion

                // Fetches the global group by module id so its other fields are sent back
                // unchanged by UpdateGroup.
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", moduleId)
                    .Success(getGGroupByDataIdSuccessCallback)
                    .Error(getGGroupByDataIdErrorCallback)
                    .Request();

                log.Debug("修改扩展模块的全局变量分组");

                gGroupJToken["Name"] = groupName;
                gGroupJToken["Description"] = groupDescription;

                #region 成功修改扩展模块的全局变量分组的回调
                Action<object> updateGGroupSuccessCallback = new Action<object>((object _) =>
                {
                    log.Debug("成功修改扩展模块的全局变量分组");
                });
                #endregion

                #region 未能成功修改扩展模块的全局变量分组的回调
                Action<Exception> updateGGroupErrorCallback = new Action<Exception>((Exception ex) =>
                {
                    // This error callback drops the inner server exception.
                    throw new Exception("无法修改扩展模块的全局变量分组");
                });
                #endregion

                ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", gGroupJToken)
                    .Success(updateGGroupSuccessCallback)
                    .Error(updateGGroupErrorCallback)
                    .Request();

                // 刷新扩展模块的通道列表
                log.Debug("刷新通道列表");

                // Refreshes the channels only when the position changed, because only then does
                // the group name they are built from change.
                JToken refreshChannelListJToken = new JObject();

                refreshChannelListJToken["ParentId"] = moduleId;
                refreshChannelListJToken["ParentName"] = groupName;
                refreshChannelListJToken["ParentDescription"] = groupDescription;
                refreshChannelListJToken["ModuleCategory"] = moduleCategory;
                refreshChannelListJToken["ModuleType"] = moduleType;

                DataLinkChannelService.FlushChannelList(refreshChannelListJToken);
            }
            else
            {
                // Reaching this branch means only the record's name and description were updated.
                log.Warn("扩展模块的位置没有发生变化");
            }

            log.Debug("修改完成");
        }

        // Removes only the global variable group of each module under the parent. Positions,
        // pointers, memory groups and the module records themselves are left in place, unlike
        // ClearModuleList. The user message is shown before the list is fetched.
        public void DeleteModuleList(string param)
        {
            string loggerMessage = LanguageHelper.Translate("${P700.Component.ChannelGroup.DeleteOldIO}");

            log.Debug("删除扩展模块列表...");

            LoggerGUI.ShowMessage(loggerMessage);

            log.Debug("获取需要删除的扩展模块列表");

            JArray moduleJArray = null;

            #region 成功获取扩展模块列表的回调
            Action<object> successCallback = new Action<object>((object moduleListObject) =>
            {
                moduleJArray = moduleListObject as JArray;
            });
            #endregion

            #region 无法获取扩展模块列表的回调
            Action<Exception> errorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块列表", ex);
            });
            #endregion

            // param is the parent id, sent as a bare string to the same list request that the
            // flush path uses.
            ServerClient.CreateRequest("/ChannelGroup/GetGroupList", param)
                .Success(successCallback)
                .Error(errorCallback)
                .Request();

            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                foreach (JToken moduleJToken in moduleJArray)
                {
                    // Each module's id is the DataId that its global variable group was created
                    // with in AddModule.
                    string moduleId = moduleJToken.Value<string>("Id");

                    // 删除扩展模块的全局变量分组
                    log.Debug("删除扩展模块的全局变量分组");

                    #region 成功删除扩展模块的全局变量分组的回调
                    Action<object> deleteGGroupSuccessCallback = new Action<object>((object _) =>
                    {
                        log.Debug("成功删除扩展模块的全局变量分组");
                    });
                    #endregion

                    #region 未能删除扩展模块的全局变量分组的回调
                    Action<Exception> deleteGGroupErrorCallback = new Action<Exception>((Exception ex) =>
                    {
                        throw new Exception("无法删除扩展模块的全局变量分组", ex);
                    });
                    #endregion

                    ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", moduleId)
                        .Success(deleteGGroupSuccessCallback)
                        .Error(deleteGGroupErrorCallback)
                        .Request();
                }
            }
            else
            {
                log.Warn("无法获取需要删除的扩展模块列表");
            }

            log.Debug("删除完成");
        }

        // Deletes one module by id. It first fetches the full record, because DeleteGroup needs
        // its Id, ParentId and Category.
        public void DeleteModule(string param)
        {
            log.Debug("删除扩展模块...");

            log.Debug("调用数据库模块获取需要删除的扩展模块");

            JToken moduleJToken = null;

            #region 成功获取需要删除的扩展模块回调
            Action<Object> getGroupSuccessCallback = new Action<object>((object moduleObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的扩展模块");

                moduleJToken = moduleObject as JToken;
            });
            #endregion

            #region 未能成功获取需要删除的扩展模块回调
            Action<Exception> getGroupErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功获取需要删除的扩展模块", ex);
            });
            #endregion

            ServerClient.CreateRequest("/ChannelGroup/GetGroup", param)
                .Success(getGroupSuccessCallback)
                .Error(getGroupErrorCallback)
                .Request();

            // If the fetch callback did not store a token, DeleteGroup receives null.
            DeleteGroup(moduleJToken);

            log.Debug("删除完成");
        }

        // Fully deletes every module under the parent id through DeleteGroup, one at a time in
        // list order.
        public void ClearModuleList(string param)
        {
            log.Debug("清空扩展模块列表...");

            log.Debug("获取需要删除的扩展模块列表");

            JArray moduleJArray = null;

            #region 成功获取扩展模块列表的回调
            Action<object> successCallback = new Action<object>((object moduleListObject) =>
            {
                moduleJArray = moduleListObject as JArray;
            });
            #endregion

            #region 无法获取扩展模块列表的回调
            Action<Exception> errorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块列表", ex);
            });
            #endregion

            ServerClient.CreateRequest("/ChannelGroup/GetGroupList", param)
                .Success(successCallback)
                .Error(errorCallback)
                .Request();

            // An empty or missing list is only logged, so clearing a parent without modules does
            // nothing.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                foreach (JToken groupJToken in moduleJArray)
                {
                    DeleteGroup(groupJToken);
                }
            }
            else
            {
                log.Warn("无法获取需要删除的扩展模块列表");
            }

            log.Debug("清空完成");
        }

        // Builds a parent name and description from the parent's protocol and its position. It is
        // used as the fallback when callers give no parent name, and always in UpdateModule. The
        // result token holds ParentName and ParentDescription.
        public JToken GenerateIOCNameAndDesc(string param)
        {
            JToken resultJToken = null;

            log.Debug("获取扩展模块父项的通道控制器属性");


            JToken protocolJToken = null;

            #region 成功获取扩展模块父项的通道控制器属性回调
            Action<object> successCallback = new Action<object>((object protocolObject) =>
            {
                log.Debug("成功获取扩展模块父项的通道控制器属性");

                protocolJToken = protocolObject as JToken;
            });
            #endregion

            #region 无法获取扩展模块父项的通道控制器属性回调
            Action<Exception> errorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块父项的通道控制器属性", ex);
            });
            #endregion

            // The protocol found by the parent id supplies IOCTypeName and GrandParentId. Both are
            // read right after Request returns.
            ServerClient.CreateRequest("/IOCProtocol/GetProtocolByParentId", param)
                .Success(successCallback)
                .Error(errorCallback)
                .Request();

            string iOCTypeName = protocolJToken.Value<string>("IOCTypeName");

            string grandParentId = protocolJToken.Value<string>("GrandParentId");

            log.Debug("获取扩展模块父项的位置");

            JToken slavePositionJToken = null;

            #region 成功获取扩展模块父项的位置的回调
            Action<object> getSlavePositionSuccessCallback = new Action<object>((object slavePositionObject) =>
            {
                log.Debug("成功获取扩展模块父项的位置");

                slavePositionJToken = slavePositionObject as JToken;
            });
            #endregion

            #region 无法获取扩展模块父项的位置的回调
            Action<Exception> getSlavePositionErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块的位置", ex);
            });
            #endregion

            JToken slavePositionParamJToken = new JObject();
            // The parent's own position is a Slave resource under the grandparent, with the parent
            // id as its DataId.
            slavePositionParamJToken["ParentId"] = grandParentId;
            slavePositionParamJToken["Category"] = "Slave";
            slavePositionParamJToken["DataId"] = param;

            ServerClient.CreateRequest("/Position/GetResourceByDataId", slavePositionParamJToken)
                .Success(getSlavePositionSuccessCallback)
                .Error(getSlavePositionErrorCallback)
                .Request();

            string slavePositionName = slavePositionJToken.Value<string>("Name");

            // PadLeft pads only to two characters. For example, slave position "5" and IOCTypeName
            // "X" give "A05_X" and "LOC(5)", and position "12" gives "A12_X".
            string parentName = "A" + slavePositionName.PadLeft(2, '0') + "_" + iOCTypeName;
            string parentDescription = "LOC(" + slavePositionName + ")";

            resultJToken = new JObject();
            resultJToken["ParentName"] = parentName;
            resultJToken["ParentDescription"] = parentDescription;

            return resultJToken;
        }

        // Releases everything AddModule set up for one module: its position, memory group and
        // pointer, then its global variable group, and finally the module record. The order
        // matters because the memory group is found through the pointer id. The token must carry
        // Id, ParentId and Category.
        private void DeleteGroup(JToken param)
        {
            log.Debug("删除扩展模块...");


            string moduleId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");
            string moduleCategory = param.Value<string>("Category");

            string storageArea = null;

            // This must match AddModule's category-to-area mapping, including the M3 fallback.
            // Otherwise the pointer lookup below searches the wrong storage area.
            if (moduleCategory == "DO" || moduleCategory == "AO")
            {
                storageArea = "Q";
            }
            else if (moduleCategory == "DI" || moduleCategory == "AI")
            {
                storageArea = "I";
            }
            else
            {
                storageArea = "M3";
            }

            // 释放扩展模块的位置
            log.Debug("获取扩展模块的位置");

            string positionId = null;

            #region 成功获取扩展模块的位置的回调
            Action<object> getPositionSuccessCallback = new Action<object>((object positionObject) =>
            {
                log.Debug("成功获取扩展模块的位置");

                JToken positionJtoken = positionObject as JToken;
                positionId = positionJtoken.Value<string>("Id");
            });
            #endregion

            #region 无法获取扩展模块的位置的回调
            Action<Exception> getPositionErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块的位置", ex);
            });
            #endregion

            JToken positionParamJToken = new JObject();
            positionParamJToken["ParentId"] = parentId;
            positionParamJToken["Category"] = "IOModule";
            positionParamJToken["DataId"] = moduleId;

            // Finds the position resource that AddModule or UpdateModule bound to this module id.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionParamJToken)
                .Success(getPositionSuccessCallback)
                .Error(getPositionErrorCallback)
                .Request();

            log.Debug("释放扩展模块的位置");

            #region 成功释放扩展模块的位置的回调
            Action<object> freeResourceSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("成功释放扩展模块的位置");
            });
            #endregion

            #region 未能释放扩展模块的位置的回调
            Action<Exception> freeResourceErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法释放扩展模块的位置", ex);
            });
            #endregion

            // FreeResource takes the bare position id string.
            ServerClient.CreateRequest("/Position/FreeResource", positionId)
                .Success(freeResourceSuccessCallback)
                .Error(freeResourceErrorCallback)
                .Request();

            // 删除pointer和内存分组
            log.Debug("获取扩展模块的内存分组指针");

            string pointerId = null;

            #region 成功获取扩展模块的内存分组指针的回调
            Action<object> getPointerSuccessCallback = new Action<object>((object pointerObject) =>
            {
                log.Debug("成功获取扩展模块的内存分组指针");

                JToken pointerJToken = pointerObject as JToken;
                pointerId = pointerJToken.Value<string>("Id");
            });
            #endregion

            #region 未能获取扩展模块的内存分组指针的回调
            Action<Exception> getPointerErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块的内存分组指针", ex);
            });
            #endregion

            JToken pointerParamJToken = new JObject();
            pointerParamJToken["ParentId"] = parentId;
            pointerParamJToken["StorageArea"] = storageArea;
            pointerParamJToken["PointerType"] = "IOModule";

            // DataId narrows the lookup to the pointer that AddModule allocated to this module.
            // AddModule's GetFreePointer call sends no DataId.
            pointerParamJToken["DataId"] = moduleId;

            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", pointerParamJToken)
                .Success(getPointerSuccessCallback)
                .Error(getPointerErrorCallback)
                .Request();

            log.Debug("获取扩展模块的内存分组");

            string mBlockId = null;

            #region 成功获取扩展模块的内存分组的回调
            Action<object> getGroupSuccessCallback = new Action<object>((object mBlockObject) =>
            {
                log.Debug("成功获取扩展模块的内存分组");

                JToken mBlockJToken = mBlockObject as JToken;
                mBlockId = mBlockJToken.Value<string>("Id");
            });
            #endregion

            #region 无法获取扩展模块的内存分组的回调
            Action<Exception> getGroupErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法获取扩展模块的内存分组", ex);
            });
            #endregion

            JToken getGroupJToken = new JObject();
            // Same key as in AddModule: the pointer id as DataId, with the same storage area and
            // category.
            getGroupJToken["DataId"] = pointerId;
            getGroupJToken["StorageArea"] = storageArea;
            getGroupJToken["Category"] = "IOModule";

            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getGroupJToken)
                .Success(getGroupSuccessCallback)
                .Error(getGroupErrorCallback)
                .Request();

            log.Debug("清理扩展模块的内存分组");

            #region 成功清理扩展模块内存分组的回调
            Action<object> clearGroupSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("成功清理扩展模块的内存分组");
            });
            #endregion

            #region 未能清理扩展模块内存分组的回调
            Action<Exception> clearGroupErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法清理扩展模块的内存分组", ex);
            });
            #endregion

            // The memory group is cleared while its pointer is still held. For AI modules the
            // channel and status sub-groups hang under this group.
            ServerClient.CreateRequest("/TMMM/ClearGroup", mBlockId)
                .Success(clearGroupSuccessCallback)
                .Error(clearGroupErrorCallback)
                .Request();

            // 释放内存分组指针
            log.Debug("释放扩展模块的内存分组指针");

            #region 成功释放扩展模块的内存分组指针的回调
            Action<object> freePointerSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("成功释放扩展模块的内存分组指针");
            });
            #endregion

            #region 未能释放扩展模块的内存分组指针的回调
            Action<Exception> freePointerErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法释放扩展模块的内存分组指针", ex);
            });
            #endregion

            // The pointer is freed only after its group is cleared, because the group was found
            // through it.
            ServerClient.CreateRequest("/TMMM/FreePointer", pointerId)
                .Success(freePointerSuccessCallback)
                .Error(freePointerErrorCallback)
                .Request();

            // 删除扩展模块的全局变量分组
            log.Debug("删除扩展模块的全局变量分组");

            #region 成功删除扩展模块的全局变量分组的回调
            Action<object> deleteGGroupSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("成功删除扩展模块的全局变量分组");
            });
            #endregion

            #region 未能删除扩展模块的全局变量分组的回调
            Action<Exception> deleteGGErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("无法删除扩展模块的全局变量分组", ex);
            });
            #endregion

            // Same removal that DeleteModuleList performs, keyed by the module id.
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", moduleId)
                .Success(deleteGGroupSuccessCallback)
                .Error(deleteGGErrorCallback)
                .Request();

            // 调用数据库模块删除扩展模块
            log.Debug("调用数据库模块删除扩展模块");

            #region 成功删除扩展模块的回调
            Action<object> deleteGroupSuccessCallback = new Action<object>((object _) =>
            {
                log.Debug("数据库模块成功删除扩展模块");
            });
            #endregion

            #region 未能删除扩展模块的回调
            Action<Exception> deleteGroupErrorCallback = new Action<Exception>((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功删除扩展模块", ex);
            });
            #endregion

            // The module record is removed last, after every resource tied to its id has been
            // released.
            ServerClient.CreateRequest("/ChannelGroup/DeleteGroup", moduleId)
                .Success(deleteGroupSuccessCallback)
                .Error(deleteGroupErrorCallback)
                .Request();

            log.Debug("删除完成");
        }
    }
}
