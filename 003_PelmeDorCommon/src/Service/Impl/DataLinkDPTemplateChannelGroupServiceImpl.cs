/*
 * Creates and deletes DP template groups through an event-server client and passes each group's
 * channel work to a separate channel service. AddGroupList calls AddGroup once per entry. AddGroup
 * merges the parent's fields with the group's own fields, derives a name, a description and a
 * variable prefix, and sends the group to "/DP/Template/AddGroup". It then hands the returned
 * group id and the channel array to ChannelService. DeleteGroupList fetches the groups matching a
 * query and removes each one, deleting its channels before the group itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Nothing in this class assigns the two [AppResource] fields below, yet every public method
    /// calls at least one of them, so both must be set before any call.
    /// </summary>
    [AppService(
        Names = new string[] { "DataLinkDPTemplateChannelGroupService" },
        Types = new Type[] { typeof(IDataLinkDPTemplateChannelGroupService) })]
    public class DataLinkDPTemplateChannelGroupServiceImpl : IDataLinkDPTemplateChannelGroupService
    {
        // One static logger is shared by all instances; each step logs before and after its
        // request.
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        // Adds a group's channels once the group exists, and deletes them before the group is
        // removed.
        [AppResource("DataLinkDPTemplateChannelService")]
        public IDataLinkDPTemplateChannelService ChannelService;

        // Entries are added in array order with the same parent parameters. If one AddGroup
        // throws, the entries after it are not added, and those already added stay.
        public void AddGroupList(JToken addGroupListParam, JArray groupJArray)
        {
            log.Debug("添加DP扩展模块模板列表...");
            
            foreach (JToken groupJToken in groupJArray)
            {
                AddGroup(addGroupListParam, groupJToken);
            }

            log.Debug("添加完成");
        }

        // Returns the id reported by the AddGroup request's success callback. The parent fields
        // (ParentId, DeviceType, ParentGVariableName, ParentDescription) come from addGroupParam,
        // and the per-module fields come from groupJToken.
        public string AddGroup(JToken addGroupParam, JToken groupJToken)
        {
            log.Debug("添加DP扩展模块模板...");

            string parentId = addGroupParam.Value<string>("ParentId");
            string deviceType = addGroupParam.Value<string>("DeviceType");
            string parentGGroupName = addGroupParam.Value<string>("ParentGGroupName");
            string parentGVariableName = addGroupParam.Value<string>("ParentGVariableName");
            string parentDescription = addGroupParam.Value<string>("ParentDescription");

            string category = groupJToken.Value<string>("Category");
            string moduleType = groupJToken.Value<string>("ModuleType");
            string moduleTypeName = groupJToken.Value<string>("ModuleTypeName");
            string position = groupJToken.Value<string>("Position");
            string signalType = groupJToken.Value<string>("SignalType");
            string ioType = groupJToken.Value<string>("IOType");
            string dataType = groupJToken.Value<string>("DataType");
            int channelCount = groupJToken.Value<int>("ChannelCount");
            int doCount = groupJToken.Value<int>("DOCount");
            int diCount = groupJToken.Value<int>("DICount");
            int aoCount = groupJToken.Value<int>("AOCount");
            int aiCount = groupJToken.Value<int>("AICount");
            ulong outputAddress = groupJToken.Value<ulong>("OutputAddress");
            ulong inputAddress = groupJToken.Value<ulong>("InputAddress");
            int orderNumber = groupJToken.Value<int>("OrderNumber");

            JArray channelJArray = groupJToken["ChannelList"] as JArray;

            // Both addresses are scaled by 8 before they are stored, so an InputAddress of 3 is
            // sent as 24.
            inputAddress = inputAddress * 8;
            outputAddress = outputAddress * 8;

            string ioTypeStr = null;

            // Any IO type other than input or output leaves ioTypeStr null, which concatenates as
            // an empty segment, for example "G__3".
            if (ioType == DPChannelIOTypeEnum.InputTypeStr)
            {
                ioTypeStr = "IN";
            }
            else if(ioType == DPChannelIOTypeEnum.OutputTypeStr)
            {
                ioTypeStr = "OUT";
            }
            else
            {

            }

            // With ModuleTypeName "DI710", Position "3" and ParentDescription "Rack", the name is
            // "DI710_3" and the description is "Rack IO(3)". For an input module under variable
            // "G", the variable prefix is "G_IN_3".
            string name = moduleTypeName + "_" + position;
            string parentDesc = parentDescription + " IO(" + position + ")";
            string parentVariableName = parentGVariableName + "_" + ioTypeStr + "_" + position;

            // TF_CI720 devices put the module type name in the prefix and the direction last,
            // giving "G_DI710_3_IN" for the same input.
            if (deviceType == "TF_CI720")
            {
                parentVariableName = parentGVariableName + "_" + moduleTypeName + "_" + position + "_" + ioTypeStr;
            }
            log.Debug("调用数据库模块添加DP扩展模块模板");
            string groupId = null;
            JToken addGroupRequestParam = new JObject();
            addGroupRequestParam["ParentId"] = parentId;
            addGroupRequestParam["Name"] = name;
            addGroupRequestParam["Category"] = category;
            addGroupRequestParam["ModuleType"] = moduleType;
            addGroupRequestParam["ModuleTypeName"] = moduleTypeName;
            // Position is read as a string but sent as a number, so it must be integer text;
            // int.Parse throws FormatException otherwise.
            addGroupRequestParam["Position"] = int.Parse(position);
            addGroupRequestParam["SignalType"] = signalType;
            addGroupRequestParam["IOType"] = ioType;
            addGroupRequestParam["DataType"] = dataType;
            addGroupRequestParam["ChannelCount"] = channelCount;
            addGroupRequestParam["DOCount"] = doCount;
            addGroupRequestParam["DICount"] = diCount;
            addGroupRequestParam["AOCount"] = aoCount;
            addGroupRequestParam["AICount"] = aiCount;
            addGroupRequestParam["InputAddress"] = inputAddress;
            addGroupRequestParam["OutputAddress"] = outputAddress;
            addGroupRequestParam["OrderNumber"] = orderNumber;
            addGroupRequestParam["Description"] = parentDesc;
            // groupId stays null unless the Success callback has run by the time Request returns.
            // A failed add is logged and rethrown, so no channels are added for it.
            ServerClient.CreateRequest("/DP/Template/AddGroup", addGroupRequestParam)
                .Success(groupIdObject =>
                {
                    log.Debug("数据库模块成功添加DP扩展模块模板");
                    groupId = groupIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加DP扩展模块模板");
                    throw ex;
                })
                .Request();
            // Channels are added only when the group carries a non-empty ChannelList.
            if (channelJArray != null && channelJArray.Count > 0)
            {
                JToken addChannelListParam = new JObject();
                // The new group id is sent both as ParentId and as ParentGGroupId.
                addChannelListParam["ParentId"] = groupId;
                addChannelListParam["ParentGGroupId"] = groupId;
                addChannelListParam["ParentGVariableName"] = parentVariableName;
                addChannelListParam["ParentDescription"] = parentDesc;
                addChannelListParam["SignalType"] = signalType;
                addChannelListParam["IOType"] = ioType;
                ChannelService.AddChannelList(addChannelListParam, channelJArray);
            }
            log.Debug("添加完成");
            return groupId;
        }

        // param is sent unchanged as the GetGroupList request body. Each returned group is then
        // deleted through DeleteGroup.
        public void DeleteGroupList(string param)
        {
            log.Debug("删除DP扩展模块模板列表...");
            log.Debug("调用数据库模块获取需要删除的DP扩展模块模板列表");
            JArray groupJArray = null;
            ServerClient.CreateRequest("/DP/Template/GetGroupList", param)
                .Success(groupListObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的DP扩展模块模板列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的DP扩展模块模板列表");
                    throw ex;
                })
                .Request();
            // If the success callback has not stored a JArray, nothing is deleted and the method
            // still finishes normally.
            if (groupJArray != null && groupJArray.Count > 0)
            {
                foreach (JToken groupJToken in groupJArray)
                {
                    DeleteGroup(groupJToken);
                }
            }
            log.Debug("删除完成");
        }

        // Requires an "Id" property. The group's channels are deleted first, then the group row.
        public void DeleteGroup(JToken param)
        {
            log.Debug("删除DP扩展模块模板...");
            string id = param.Value<string>("Id");
            ChannelService.DeleteChannelList(id);

            log.Debug("调用数据库模块删除DP扩展模块模板");
            ServerClient.CreateRequest("/DP/Template/DeleteGroup", id)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除DP扩展模块模板");
                })
                .Error(ex =>
                {
                    // Unlike the add and list requests, a failed delete is only logged and not
                    // rethrown, so DeleteGroupList continues with the next group.
                    log.Error(ex, "数据库模块未能成功删除DP扩展模块模板");
                })
                .Request();
            log.Debug("删除完成");
        }
    }
}
