using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 添加通道分组的接口的实现
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupAService", Type = typeof(IDataLinkChannelGroupAService))]
    public class DataLinkChannelGroupAServiceImpl : IDataLinkChannelGroupAService
    {
        /// <summary>
        /// 进程间事件总线的客户端接口的引用
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 为通道分组分配位置的辅助接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupEPositionHelper")]
        public IDataLinkChannelGroupEPositionHelper PositionHelper;
        /// <summary>
        /// 为通道分组分配内存的辅助接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupDMemoryHelper")]
        public IDataLinkChannelGroupDMemoryHelper MemoryHelper;
        /// <summary>
        /// 添加通道分组的全局变量分组的辅助接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupATGVMHelper")]
        public IDataLinkChannelGroupATGVMHelper CALVOMEXHelper;
        /// <summary>
        /// 通道管理的接口的引用
        /// </summary>
        [AppResource("DataLinkChannelAService")]
        public IDataLinkChannelAService ChannelService;

        /// <summary>
        /// 添加通道分组
        /// </summary>
        /// <param name="addGroupParam">添加通道分组所需的部分参数</param>
        /// <param name="groupJToken">需要添加的通道分组的原型</param>
        /// <returns>成功时返回添加通道分组的标识，失败时返回null</returns>
        public string AddGroup(JToken addGroupParam, JToken groupJToken)
        {
#if DEBUG
            log.Debug("添加通道分组...");
#endif
            string groupId = null;

            string parentId = addGroupParam.Value<string>("ParentId");
            string name = addGroupParam.Value<string>("Name");
            string description = addGroupParam.Value<string>("Description");

            string category = groupJToken.Value<string>("Category");
            string moduleType = groupJToken.Value<string>("ModuleType");
            string moduleTypeName = groupJToken.Value<string>("ModuleTypeName");
            string positionId = groupJToken.Value<string>("PositionId");
            string positionName = groupJToken.Value<string>("PositionName");
            int DOCount = groupJToken.Value<int>("DOCount");
            int DICount = groupJToken.Value<int>("DICount");
            int AOCount = groupJToken.Value<int>("AOCount");
            int AICount = groupJToken.Value<int>("AICount");
            int orderNumber = groupJToken.Value<int>("OrderNumber");
            JArray channelJArray = groupJToken["ChannelList"] as JArray;

            string signalType = null;
            string ioType = null;
            string storageArea = null;
            switch (category)
            {
                case "DO":
                    signalType = "2";
                    ioType = "2";
                    storageArea = "Q";
                    break;
                case "DI":
                    signalType = "2";
                    ioType = "1";
                    storageArea = "I";
                    break;
                case "AO":
                    signalType = "1";
                    ioType = "2";
                    storageArea = "Q";
                    break;
                case "AI":
                    signalType = "1";
                    ioType = "1";
                    storageArea = "I";
                    break;
                default:
                    log.Error("无法识别的通道分组类型：{0}", category);
#if DEBUG
                    log.Debug("添加完成");
#endif
                    return groupId;
            }

            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["PositionId"] = positionId;
            param["PositionName"] = positionName;

            JToken positionJToken = PositionHelper.GetFreePosition(param);
            if (positionJToken != null)
            {
                positionId = positionJToken.Value<string>("Id");
                positionName = positionJToken.Value<string>("Name");

                StringBuilder stringBuilder0 = new StringBuilder(name);
                stringBuilder0.Append("_");
                stringBuilder0.Append(moduleTypeName);
                stringBuilder0.Append("_");
                stringBuilder0.Append(positionName.PadLeft(2, '0'));

                string groupName = stringBuilder0.ToString();

                StringBuilder stringBuilder1 = new StringBuilder(description);
                stringBuilder1.Append(" IO");
                stringBuilder1.Append("(");
                stringBuilder1.Append(positionName);
                stringBuilder1.Append(")");

                string groupDescription = stringBuilder1.ToString();

#if DEBUG
                log.Debug("调用数据库模块添加通道分组");
#endif
                JToken param0 = new JObject();
                param0["ParentId"] = parentId;
                param0["Category"] = category;
                param0["Name"] = groupName;
                param0["ModuleType"] = moduleType;
                param0["ModuleTypeName"] = moduleTypeName;
                param0["DOCount"] = DOCount;
                param0["DICount"] = DICount;
                param0["AOCount"] = AOCount;
                param0["AICount"] = AICount;
                param0["OrderNumber"] = orderNumber;
                param0["Description"] = groupDescription;

                ServerClient.CreateRequest("/Channel/AddGroup", param0)
                    .Success(groupIdObject =>
                    {
#if DEBUG
                        log.Debug("数据库模块成功添加通道分组");
#endif
                        groupId = groupIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加通道分组");
                    })
                    .Request();


                if (string.IsNullOrEmpty(groupId))
                {
                    log.Error("无法添加通道分组");
                }
                else
                {
#if DEBUG
                    log.Debug("分配通道分组的位置");
#endif
                    JToken positionParam = new JObject();
                    positionParam["PositionId"] = positionId;
                    positionParam["DataId"] = groupId;

                    PositionHelper.AllocPosition(positionParam);

#if DEBUG
                    log.Debug("分配通道分组的内存");
#endif
                    JToken memoryParam = new JObject();
                    memoryParam["ParentId"] = parentId;
                    memoryParam["DataId"] = groupId;
                    memoryParam["StorageArea"] = storageArea;

                    JToken memoryJToken = MemoryHelper.AllocGroup(memoryParam);
                    if (memoryJToken == null)
                    {
                        log.Error("无法分配通道分组的内存");
                    }
                    else
                    {
                        string mblockId = memoryJToken.Value<string>("Id");

#if DEBUG
                        log.Debug("添加通道分组的全局变量分组");
#endif
                        JToken calvomexParam = new JObject();
                        calvomexParam["DataId"] = groupId;
                        calvomexParam["Name"] = groupName;
                        calvomexParam["Description"] = groupDescription;

                        CALVOMEXHelper.AddGroup(calvomexParam);

                        if (channelJArray != null && channelJArray.Count >= 1)
                        {
#if DEBUG
                            log.Debug("添加通道列表");
#endif
                            JToken param1 = new JObject();
                            param1["ParentId"] = groupId;
                            param1["Name"] = groupName;
                            param1["Description"] = groupDescription;
                            param1["GGroupId"] = groupId;
                            param1["GGroupName"] = groupName;
                            param1["ModuleCategory"] = category;
                            param1["ModuleType"] = moduleType;
                            param1["SignalType"] = signalType;
                            param1["IOType"] = ioType;
                            param1["StorageArea"] = storageArea;
                            param1["MBlockId"] = mblockId;

                            ChannelService.AddChannelList(param1, channelJArray);
                        }
                    }
                }
            }

#if DEBUG
            log.Debug("添加完成");
#endif
            return groupId;
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
