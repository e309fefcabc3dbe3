/*
 * Creates a default channel group and its channels, in order: a display name is generated, the
 * group row is added through the database module, a matching global-variable group is created, and
 * the channel list is handed to the default channel service. The group's Category (DO, DI, AO or
 * AI) selects the parent memory block and the storage area, signal type and IO type passed to
 * every channel. Each stage runs only if the one before it succeeded; failures are logged, and the
 * group id is returned or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkDefaultChannelGroupAService", Type = typeof(IDataLinkDefaultChannelGroupAService))]
    public class DataLinkDefaultChannelGroupAServiceImpl : IDataLinkDefaultChannelGroupAService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通道分组名称辅助器
        /// </summary>
        [AppResource("DataLinkChannelGroupNameHelper")]
        public IDataLinkChannelGroupNameHelper NameHelper;

        /// <summary>
        /// 通道分组 CALVOMEX 辅助器
        /// </summary>
        [AppResource("DataLinkChannelGroupCALVOMEXHelper")]
        public IDataLinkChannelGroupCALVOMEXHelper CALVOMEXHelper;

        /// <summary>
        /// 默认通道服务
        /// </summary>
        [AppResource("DataLinkDefaultChannelService")]
        public IDataLinkDefaultChannelService ChannelService;

        public string AddGroup(JToken addGroupParam, JToken groupJToken)
        {
            log.Debug("添加默认通道分组...");

            string groupId = null;

            string parentId = addGroupParam.Value<string>("ParentId");
            string parentName = addGroupParam.Value<string>("ParentName");
            string parentDescription = addGroupParam.Value<string>("ParentDescription");
            string parentIMBlockId = addGroupParam.Value<string>("ParentIMBlockId");
            string parentQMBlockId = addGroupParam.Value<string>("ParentQMBlockId");
            
            string category = groupJToken.Value<string>("Category");
            string moduleType = groupJToken.Value<string>("ModuleType");
            string moduleTypeName = groupJToken.Value<string>("ModuleTypeName");
            // A missing count or order number reads as 0 here and is stored in the database as 0.
            int doCount = groupJToken.Value<int>("DOCount");
            int diCount = groupJToken.Value<int>("DICount");
            int aoCount = groupJToken.Value<int>("AOCount");
            int aiCount = groupJToken.Value<int>("AICount");
            int orderNumber = groupJToken.Value<int>("OrderNumber");

            JArray channelDataList = groupJToken["ChannelList"] as JArray;

            // 生成通道分组名称

            log.Debug("生成通道分组名称");
            JToken nameHelperParam = new JObject();
            nameHelperParam["ParentName"] = parentName;
            nameHelperParam["ParentDescription"] = parentDescription;
            nameHelperParam["ModuleTypeName"] = moduleTypeName;
            nameHelperParam["OrderNumber"] = orderNumber;
            JToken nameResult = NameHelper.Generate(nameHelperParam);
            // Without a name nothing is created and the method returns null.
            if (nameResult == null)
            {
                log.Error("无法生成通道分组名称");
            }
            else
            {
                string groupName = nameResult.Value<string>("GroupName");
                string channelNamePrefix = nameResult.Value<string>("ChannelNamePrefix");
                string description = nameResult.Value<string>("Description");

                // 调用数据库模块添加通道分组

                log.Debug("调用数据库模块添加通道分组");
                JToken addGroupJToken = new JObject();
                addGroupJToken["ParentId"] = parentId;
                addGroupJToken["Name"] = groupName;
                addGroupJToken["Category"] = category;
                addGroupJToken["ModuleType"] = moduleType;
                addGroupJToken["ModuleTypeName"] = moduleTypeName;
                addGroupJToken["DOCount"] = doCount;
                addGroupJToken["DICount"] = diCount;
                addGroupJToken["AOCount"] = aoCount;
                addGroupJToken["AICount"] = aiCount;
                addGroupJToken["OrderNumber"] = orderNumber;
                addGroupJToken["Description"] = description;
                // The database module replies with the new group id, which becomes DataId for the
                // global group and ParentId for the channels.
                ServerClient.CreateRequest("/Channel/AddGroup", addGroupJToken)
                    .Success(moduleIdObject =>
                    {
                        log.Debug("数据库模块成功添加通道分组");
                        
                        // A reply that is not a string leaves groupId null, which the check below
                        // treats as a failed insert.
                        groupId = moduleIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加通道分组");
                    })
                    .Request();

                // This check depends on the Success callback having set groupId by the time
                // Request() returns; otherwise groupId is still null here.
                if (string.IsNullOrEmpty(groupId))
                {
                    log.Error("无法添加通道分组");
                }
                else
                {
                    // 添加默认通道分组的全局分组

                    if (channelDataList == null) return groupId;
                    // Together with the null check above, a group without channels is returned
                    // right after the database insert, with no global group and no channels.
                    if (channelDataList.Count < 1) return groupId;

                    log.Debug("添加通道分组的全局分组");
                    JToken calvomexHelperParam = new JObject();
                    calvomexHelperParam["DataId"] = groupId;
                    calvomexHelperParam["Name"] = groupName;
                    calvomexHelperParam["Description"] = description;
                    // The global group is created before the channels and its result is not
                    // checked, so channels are added even when it fails.
                    CALVOMEXHelper.AddGroup(calvomexHelperParam);

                    // 添加默认通道

                    // 自动判断IO地址
                    string blockId = null;
                    string storageArea = null;
                    string signalType = null;
                    string ioType = null;
                    // Output categories (DO, AO) use the parent's QM block and area "Q" with
                    // IOType "2"; input categories (DI, AI) use the IM block and area "I" with
                    // IOType "1"; digital categories get SignalType "2" and analog ones "1". For
                    // example, AI gives parentIMBlockId, "I", "1", "1".
                    if (category == "DO")
                    {
                       blockId = parentQMBlockId;
                       storageArea = "Q";
                       signalType = "2";
                       ioType = "2";
                    }
                    else if (category == "DI")
                    {
                       blockId = parentIMBlockId;
                       storageArea = "I";
                       signalType = "2";
                       ioType = "1";
                    }
                    else if (category == "AO")
                    {
                       blockId = parentQMBlockId;
                       storageArea = "Q";
                       signalType = "1";
                       ioType = "2";
                    }
                    else if (category == "AI")
                    {
                       blockId = parentIMBlockId;
                       storageArea = "I";
                       signalType = "1";
                       ioType = "1";
                    }
                    else
                    {
                        log.Error("无法识别的通道分组类型: {0}", moduleType);
                        // An unknown category returns the id of a group, and its global group,
                        // that already exist but have no channels.
                        return groupId;
                    };

                    // groupId is both the channels' parent and their global group id, matching the
                    // DataId given to the global group above.
                    JToken addChannelListParam = new JObject();
                    addChannelListParam["ParentId"] = groupId;
                    addChannelListParam["ParentName"] = channelNamePrefix;
                    addChannelListParam["ParentDescription"] = description;
                    addChannelListParam["MBlockId"] = blockId;
                    addChannelListParam["GGroupId"] = groupId;
                    addChannelListParam["GGroupName"] = groupName;
                    addChannelListParam["StorageArea"] = storageArea;
                    addChannelListParam["SignalType"] = signalType;
                    addChannelListParam["IOType"] = ioType;

                    ChannelService.AddChannelList(addChannelListParam, channelDataList);
                }
            }

            return groupId;
        }
    }
}
