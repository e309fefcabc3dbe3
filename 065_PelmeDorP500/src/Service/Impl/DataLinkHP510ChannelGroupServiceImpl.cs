/*
 * Creates and deletes HP510 channel groups. Adding follows the same path as the default A service:
 * generate a name, add the group row through the database module, create the global-variable
 * group, then pass the channel list to the HP510 channel service. Unlike the default path, no
 * category decides the IO settings: both parent block ids go to the channel service and the signal
 * type is fixed. Deletion goes to the default group B service, so HP510 groups are removed the
 * same way as default ones.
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
    [AppService(Name = "DataLinkHP510ChannelGroupService", Type = typeof(IDataLinkHP510ChannelGroupService))]
    public class DataLinkHP510ChannelGroupServiceImpl : IDataLinkHP510ChannelGroupService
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
        /// 默认通道分组服务
        /// </summary>
        [AppResource("DataLinkDefaultChannelGroupBService")]
        public IDataLinkDefaultChannelGroupBService GroupService;

        /// <summary>
        /// HP510 通道服务
        /// </summary>
        [AppResource("DataLinkHP510ChannelService")]
        public IDataLinkHP510ChannelService ChannelService;

        public string AddGroup(JToken addGroupParam, JToken groupJToken)
        {
            log.Debug("添加HP510通道分组...");

            string groupId = null;

            // Missing keys read as null strings; the count and order fields below read as 0 when
            // absent.
            string parentId = addGroupParam.Value<string>("ParentId");
            string parentName = addGroupParam.Value<string>("ParentName");
            string parentDescription = addGroupParam.Value<string>("ParentDescription");
            string parentIMBlockId = addGroupParam.Value<string>("ParentIMBlockId");
            string parentQMBlockId = addGroupParam.Value<string>("ParentQMBlockId");

            string category = groupJToken.Value<string>("Category");
            string moduleType = groupJToken.Value<string>("ModuleType");
            string moduleTypeName = groupJToken.Value<string>("ModuleTypeName");
            int doCount = groupJToken.Value<int>("DOCount");
            int diCount = groupJToken.Value<int>("DICount");
            int aoCount = groupJToken.Value<int>("AOCount");
            int aiCount = groupJToken.Value<int>("AICount");
            int orderNumber = groupJToken.Value<int>("OrderNumber");

            // A ChannelList that is absent or not a JArray becomes null, which ends the method
            // after the group row is added.
            JArray channelDataList = groupJToken["ChannelList"] as JArray;

            // 生成通道分组名称

            log.Debug("生成通道分组名称");
            JToken nameHelperParam = new JObject();
            nameHelperParam["ParentName"] = parentName;
            nameHelperParam["ParentDescription"] = parentDescription;
            nameHelperParam["ModuleTypeName"] = moduleTypeName;
            nameHelperParam["OrderNumber"] = orderNumber;
            // A null result skips every later step, so no row, global group or channels are
            // created and null is returned.
            JToken nameResult = NameHelper.Generate(nameHelperParam);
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
                // Same payload and endpoint as the default A service, so HP510 groups are stored
                // alongside default groups and told apart by Category and ModuleType.
                ServerClient.CreateRequest("/Channel/AddGroup", addGroupJToken)
                    .Success(moduleIdObject =>
                    {
                        log.Debug("数据库模块成功添加通道分组");

                        // A non-string reply leaves groupId null and is handled below as a failed
                        // insert.
                        groupId = moduleIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加通道分组");
                    })
                    .Request();

                // groupId is read right after Request(), so this relies on the Success callback
                // having run by then.
                if (string.IsNullOrEmpty(groupId))
                {
                    log.Error("无法添加通道分组");
                }
                else
                {
                    // 添加HP510通道分组的全局分组

                    if (channelDataList == null || channelDataList.Count < 1)
                    {
                        // An empty or missing channel list still returns the new group id, but no
                        // global group or channels are created.
                        log.Debug("添加完成");
                        return groupId;
                    }

                    log.Debug("添加通道分组的全局分组");
                    JToken calvomexHelperParam = new JObject();
                    calvomexHelperParam["DataId"] = groupId;
                    calvomexHelperParam["Name"] = groupName;
                    calvomexHelperParam["Description"] = description;
                    // Its outcome is not checked; channels are added even when the global group
                    // could not be created.
                    CALVOMEXHelper.AddGroup(calvomexHelperParam);

                    // 添加HP510通道

                    JToken addChannelListParam = new JObject();
                    addChannelListParam["ParentId"] = groupId;
                    addChannelListParam["ParentName"] = channelNamePrefix;
                    addChannelListParam["ParentDescription"] = description;
                    // Both block ids are passed because the HP510 channel service, not this
                    // method, decides which channels use the IM or QM block.
                    addChannelListParam["IMBlockId"] = parentIMBlockId;
                    addChannelListParam["QMBlockId"] = parentQMBlockId;
                    addChannelListParam["GGroupId"] = groupId;
                    addChannelListParam["GGroupName"] = groupName;
                    // The signal type is the same "1" that the default path uses for analog
                    // categories, whatever this group's Category is.
                    addChannelListParam["SignalType"] = "1";

                    // groupId again serves as both ParentId and GGroupId, linking the channels to
                    // the global group whose DataId is groupId.
                    ChannelService.AddChannelList(addChannelListParam, channelDataList);
                }
            }

            log.Debug("添加完成");

            return groupId;
        }

        public void DeleteGroup(JToken param)
        {
            // Deletion uses the default B service, which removes the channels through the default
            // channel service, not the HP510 one.
            GroupService.DeleteGroup(param);
        }
    }
}
