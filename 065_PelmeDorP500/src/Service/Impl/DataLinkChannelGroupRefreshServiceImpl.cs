/*
 * Cascades a rename from a parent down through channel groups, channels and variables.
 * UpdateGroupList loads the groups under ParentId and passes each to UpdateGroup. UpdateGroup gets
 * a generated name, channel prefix and description from NameHelper and sends them to the group
 * helper and to the database. It then hands the prefix and description to
 * DataLinkChannelRefreshServiceImpl, which repeats the same pattern for channels and then
 * variables. Each level derives the next level's ParentName and ParentDescription from its own new
 * values.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelGroupRefreshService", Type = typeof(IDataLinkChannelGroupRefreshService))]
    public class DataLinkChannelGroupRefreshServiceImpl : IDataLinkChannelGroupRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Event Bus

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Injected by resource name. The three named services must be registered under exactly
        /// these names, or UpdateGroup will dereference a missing dependency.
        /// </summary>
        [AppResource("DataLinkChannelGroupNameRefreshHelper")]
        public IDataLinkChannelGroupNameRefreshHelper NameHelper;
        
        [AppResource("ChannelGroupCALVOMEXRefreshHelper")]
        public IChannelGroupCALVOMEXRefreshHelper CALVOMEXHelper;
        
        [AppResource("DataLinkChannelRefreshService")]
        public IDataLinkChannelRefreshService ChannelService;

        #endregion

        // 修改通道分组列表
        public void UpdateGroupList(JToken param)
        {
            log.Debug("修改通道分组列表...");

            // param must carry ParentId. The whole param is also passed to UpdateGroup, which
            // reads ParentName and ParentDescription from it.
            var parentId = param.Value<string>("ParentId");

            log.Debug("调用数据库模块获取需要修改的通道分组列表");
            JArray groupJArray = null;
            // The raw ParentId string is the request body. groupJArray stays null unless the
            // Success callback assigns it, and a reply that is not a JArray also leaves it null.
            ServerClient.CreateRequest("/Channel/GetGroupList", parentId)
                .Success(groupListObject => {
                    log.Debug("数据库模块成功获取需要修改的通道分组列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取需要修改的通道分组列表");
                })
                .Request();
            // A missing list and an empty list both jump to END, so no group is touched and only
            // the completion message is logged.
            if (groupJArray == null) {
                goto END;
            }
            if (groupJArray.Count < 1) {
                goto END;
            }
            foreach (var groupJToken in groupJArray) {
                UpdateGroup(param, groupJToken);
            }

            END:
            log.Debug("修改完成");
        }
        public void UpdateGroup(JToken updateGroupParam, JToken groupJToken)
        {
            log.Debug("修改通道分组...");

            var parentId = updateGroupParam.Value<string>("ParentId");
            var parentName = updateGroupParam.Value<string>("ParentName");
            var parentDescription = updateGroupParam.Value<string>("ParentDescription");

            var groupId = groupJToken.Value<string>("Id");
            var moduleTypeName = groupJToken.Value<string>("ModuleTypeName");
            // OrderNumber is read as an int here and passed to the name generator as a number. The
            // channel and variable levels read their OrderNumber as a string.
            var groupOrderNumber = groupJToken.Value<int>("OrderNumber");

            log.Debug("生成通道分组名称");
            JToken nameParam = new JObject();
            nameParam["ParentName"] = parentName;
            nameParam["ParentDescription"] = parentDescription;
            nameParam["ModuleTypeName"] = moduleTypeName;
            nameParam["OrderNumber"] = groupOrderNumber;
            // A null result abandons only this group. The loop in UpdateGroupList continues with
            // the next group.
            var nameJToken = NameHelper.Generate(nameParam);
            if (nameJToken == null) {
                log.Error("无法生成通道分组名称");
                return;
            }
            var groupName = nameJToken.Value<string>("GroupName");
            var groupChannelPrefix = nameJToken.Value<string>("ChannelNamePrefix");
            var groupDescription = nameJToken.Value<string>("Description");

            log.Debug("修改通道分组的全局分组");
            JToken calvomexParam = new JObject();
            calvomexParam["DataId"] = groupId;
            calvomexParam["Name"] = groupName;
            calvomexParam["Description"] = groupDescription;
            // The group helper and the database both receive the same generated name and
            // description. The id goes to the helper as DataId and to the database as GroupId.
            CALVOMEXHelper.UpdateGroup(calvomexParam);
            
            log.Debug("调用数据库模块修改通道分组");
            JToken databaseParam = new JObject();
            databaseParam["GroupId"] = groupId;
            databaseParam["Name"] = groupName;
            databaseParam["Description"] = groupDescription;
            ServerClient.CreateRequest("/Refresh/Channel/UpdateGroup", databaseParam)
                .Success(_ => {
                    log.Debug("数据库模块成功修改通道分组");
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功修改通道分组");
                })
                .Request();

            // The channels take the generated channel prefix, not the group name, as their
            // ParentName. They also take the generated description as their ParentDescription, and
            // DataLinkChannelRefreshServiceImpl appends to both of these.
            JToken updateChannelParam = new JObject();
            updateChannelParam["ParentId"] = groupId;
            updateChannelParam["ParentName"] = groupChannelPrefix;
            updateChannelParam["ParentDescription"] = groupDescription;
            ChannelService.UpdateChannelList(updateChannelParam);
            
            log.Debug("修改完成");
        }
        

    }
}
