/*
 * Renames the variable groups under one parent and passes the rename down to their variables.
 * UpdateGroupList fetches the groups for ParentId and calls UpdateGroup once per group with the
 * same request token. UpdateGroup builds each group's name and description from the request plus
 * the group's TabName and sends them to the database module by GroupId. It then passes the
 * unsuffixed name and description to the variable refresh service, with the group id as the new
 * ParentId. Nothing is done when the list is missing or empty.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVariableGroupRefreshService", Type = typeof(IDataLinkProfiNetVariableGroupRefreshService))]
    public class DataLinkProfiNetVariableGroupRefreshServiceImpl : IDataLinkProfiNetVariableGroupRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetVariableRefreshService")]
        public IDataLinkProfiNetVariableRefreshService VariableService;

        public void UpdateGroupList(JToken param)
        {
            log.Debug("修改PROFINET变量分组列表...");
            {
                string parentId = param.Value<string>("ParentId");
                
                log.Debug("调用数据库模块获取需要修改的PROFINET变量分组列表");
                // Left null if the request errors or the reply is not a JArray. Both that and an
                // empty array end the method without touching any group.
                JArray groupJArray = null;
                {
                    ServerClient
                    .CreateRequest("/ProfiNet/Variable/GetGroupList", parentId)
                    .Success(groupObjectList =>
                    {
                        log.Debug("数据库模块获取需要修改的PROFINET变量分组列表");
                        groupJArray = groupObjectList as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET变量分组列表");
                    })
                    .Request();
                }
                if (null == groupJArray)
                {
                    goto End;
                }
                if (0 >= groupJArray.Count)
                {
                    goto End;
                }

                foreach (JToken groupJToken in groupJArray)
                {
                    // Every group receives the same request token, so all groups share one base
                    // Name and Description and differ only by their TabName.
                    UpdateGroup(param, groupJToken);
                }
            }
            End:
            log.Debug("修改完成");
        }

        /// <summary>
        /// updateGroupJToken supplies the new base Name and Description; groupJToken supplies the
        /// existing group's Id and TabName.
        /// </summary>
        public void UpdateGroup(JToken updateGroupJToken, JToken groupJToken)
        {
            log.Debug("修改PROFINET变量分组...");

            string parentId = updateGroupJToken.Value<string>("ParentId");
            string name = updateGroupJToken.Value<string>("Name");
            string description = updateGroupJToken.Value<string>("Description");
            
            string groupId = groupJToken.Value<string>("Id");
            string tabName = groupJToken.Value<string>("TabName");

            // For example Name "Hub1", Description "Main" and TabName "In" give "Hub1_In" and
            // "Main IO(In)". A null Name or Description joins as an empty string, giving "_In" and
            // " IO(In)".
            string uName = name + "_" + tabName;
            string uDescription = description + " IO(" + tabName + ")";

            log.Debug("调用数据库模块修改PROFINET变量分组");
            {
                JToken param = new JObject();
                param["GroupId"] = groupId;
                param["Name"] = uName;
                param["Description"] = uDescription;
                ServerClient
                .CreateRequest("/Refresh/ProfiNet/Variable/UpdateGroup", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改PROFINET变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET变量分组");
                })
                .Request();
            }

            log.Debug("修改PROFINET变量列表");
            {
                // The variables receive the base Name and Description, not the suffixed ones, and
                // are looked up under this group's id.
                JToken param = new JObject();
                param["ParentId"] = groupId;
                param["Name"] = name;
                param["Description"] = description;
                VariableService.UpdateVariableList(param);
            }

            log.Debug("修改完成");
        }
    }
}
