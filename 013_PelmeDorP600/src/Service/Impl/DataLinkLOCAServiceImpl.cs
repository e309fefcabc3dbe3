/*
 * Creates a LOC record and everything hung under it: it reserves a free position, stores the
 * record through /LOC/AddLOC, then hands the new id to the protocol, position, memory and channel
 * group services. Data flows from two inputs, addLOCParam for the parent and locJToken for type,
 * protocol, position and child lists, into a chain of new JObject parameters keyed by the returned
 * locId. Every step after the database call needs locId, so if the position or the id is missing,
 * none of the later services are called.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using NLog;

namespace PelmeDor.P600.Service.Impl
{

    /// <summary>
    /// ServerClient, PositionHelper, MemoryHelper and ChannelGroupHubService must be set before
    /// AddLOC runs; ETHService, COMService and ChannelGroupService are only used when their lists
    /// have entries.
    /// </summary>
    [AppService(Name = "DataLinkLOCAService", Type = typeof(IDataLinkLOCAService))]
    public class DataLinkLOCAServiceImpl : IDataLinkLOCAService
    {

        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 以太网通信协议服务
        /// </summary>
        [AppResource("DataLinkLOCETHProtocolAService")]
        public IDataLinkLOCETHProtocolAService ETHService;

        /// <summary>
        /// 串口通信协议服务
        /// </summary>
        [AppResource("DataLinkLOCCOMProtocolAService")]
        public IDataLinkLOCCOMProtocolAService COMService;

        /// <summary>
        /// 通道控制器位置助手
        /// </summary>
        [AppResource("DataLinkLOCEPositionHelper")]
        public IDataLinkLOCEPositionHelper PositionHelper;

        /// <summary>
        /// 通道控制器内存助手
        /// </summary>
        [AppResource("DataLinkLOCEMemoryHelper")]
        public IDataLinkLOCEMemoryHelper MemoryHelper;

        /// <summary>
        /// 通道分组容器A服务
        /// </summary>
        [AppResource("DataLinkChannelGroupHubAService")]
        public IDataLinkChannelGroupHubAService ChannelGroupHubService;

        /// <summary>
        /// 通道分组B服务
        /// </summary>
        [AppResource("DataLinkChannelGroupBProxy")]
        public IDataLinkChannelGroupBProxy ChannelGroupService;

        /// <summary>
        /// Returns the new LOC id, or null when no free position is found; when the database call
        /// yields no id, AllocPosition is never reached, so the reserved position is not bound.
        /// </summary>
        public string AddLOC(JToken addLOCParam, JToken locJToken)
        {
            log.Debug("添加通道控制器...");
            string locId = null;
            string parentId = addLOCParam.Value<string>("ParentId");
            string name = addLOCParam.Value<string>("Name");
            string description = addLOCParam.Value<string>("Description");
            // Type, protocol and position values come from locJToken, not from addLOCParam.
            string locType = locJToken.Value<string>("LOCType");
            string locTypeName = locJToken.Value<string>("LOCTypeName");
            string protocol = locJToken.Value<string>("Protocol");
            string positionId = locJToken.Value<string>("PositionId");
            string positionName = locJToken.Value<string>("PositionName");
            // The as casts turn a missing key or a non-array value into null, which the later
            // Count checks skip.
            JArray ethList = locJToken["ETHList"] as JArray;
            JArray comList = locJToken["COMList"] as JArray;
            JArray groupList = locJToken["ModuleList"] as JArray;
            // The query sent to GetFreePosition carries the parent and the requested position id
            // and name; the reply replaces positionJToken entirely.
            JToken positionJToken = new JObject();
            positionJToken["ParentId"] = parentId;
            positionJToken["PositionId"] = positionId;
            positionJToken["PositionName"] = positionName;
            positionJToken = PositionHelper.GetFreePosition(positionJToken);
            if (positionJToken != null)
            {
                // positionId and positionName are overwritten with the Id and Name of the position
                // actually returned, so later steps use those instead of locJToken's values.
                positionId = positionJToken.Value<string>("Id");
                positionName = positionJToken.Value<string>("Name");
                StringBuilder stringBuilder1 = new StringBuilder("A");
                // Name is "A" plus the position name left-padded to two characters: "3" gives
                // "A03", "12" gives "A12", and "123" stays "A123" since PadLeft never truncates;
                // the returned position must carry a Name, as a null one would throw here.
                stringBuilder1.Append(positionName.PadLeft(2, '0'));
                string LOCName = stringBuilder1.ToString();
                StringBuilder stringBuilder2 = new StringBuilder("LOC(");
                stringBuilder2.Append(positionName);
                stringBuilder2.Append(")");
                // Description wraps the unpadded position name, so "3" gives "LOC(3)".
                string LOCDescription = stringBuilder2.ToString();
                log.Debug("调用数据库模块添加通道控制器");
                JToken jToken = new JObject();
                jToken["ParentId"] = parentId;
                jToken["Name"] = LOCName;
                jToken["LOCType"] = locType;
                jToken["LOCTypeName"] = locTypeName;
                jToken["Protocol"] = protocol;
                // OrderNumber is always 0 for a new record.
                jToken["OrderNumber"] = 0;
                jToken["Description"] = LOCDescription;
                ServerClient.CreateRequest("/LOC/AddLOC", jToken).Success((locIdObject) =>
                {
                    log.Debug("数据库模块成功添加通道控制器");
                    // locId stays null unless the Success callback receives a string; a reply of
                    // another type is dropped by the as cast.
                    locId = locIdObject as string;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加通道控制器");
                }).Request();
                // An empty string counts as failure too; the method then returns that empty or
                // null value without calling any further service.
                if (string.IsNullOrEmpty(locId))
                {
                    log.Error("无法添加通道控制器");
                }
                else
                {
                    // Protocol lists are added before the position is bound, each with locId as
                    // ParentId.
                    if (ethList != null && ethList.Count > 0)
                    {
                        JToken ethParam = new JObject();
                        ethParam["ParentId"] = locId;
                        ETHService.AddProtocolList(ethParam, ethList);
                    }
                    if (comList != null && comList.Count > 0)
                    {
                        JToken comParam = new JObject();
                        comParam["ParentId"] = locId;
                        COMService.AddProtocolList(comParam, comList);
                    }
                    // AllocPosition binds the reserved position to locId; DeleteLOC later sends
                    // the same DataId to its position releaser.
                    JToken param = new JObject();
                    param["PositionId"] = positionId;
                    param["DataId"] = locId;
                    PositionHelper.AllocPosition(param);
                    // Memory groups are keyed by the LOC's parent and the new id; DeleteLOC frees
                    // them with the same ParentId and DataId pair through FreeGroupList.
                    JToken param2 = new JObject();
                    param2["ParentId"] = parentId;
                    param2["DataId"] = locId;
                    MemoryHelper.AllocGroupList(param2);
                    // A hub is created on every successful add, while module groups are added
                    // below only when ModuleList has entries.
                    JToken param3 = new JObject();
                    param3["ParentId"] = locId;
                    param3["Name"] = LOCName;
                    param3["Description"] = LOCDescription;
                    ChannelGroupHubService.AddHub(param3);
                    if (groupList != null && groupList.Count > 0)
                    {
                        log.Debug("添加通道分组列表");
                        JToken param4 = new JObject();
                        param4["ParentId"] = locId;
                        param4["Name"] = LOCName;
                        param4["Description"] = LOCDescription;
                        ChannelGroupService.AddGroupList(param4, groupList);
                    }
                }
            }
            log.Debug("添加完成");
            return locId;
        }
    }
}
