/*
 * Propagates an edit of a PROFINET variable group hub, identified by ParentId, to the places that
 * copy its name and description. UpdateHubByParentId first checks that the hub exists. It then
 * sends the whole request to the database module, pushes ParentId, Name and Description to the
 * global group through the CALVOMEX helper, and finally hands the same request to the group
 * refresh service, which renames the groups under that hub. Only a missing hub stops the chain; an
 * error reply to the update request is only logged, so the later steps still run.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVariableGroupHubRefreshService", Type = typeof(IDataLinkProfiNetVariableGroupHubRefreshService))]
    public class DataLinkProfiNetVariableGroupHubRefreshServiceImpl : IDataLinkProfiNetVariableGroupHubRefreshService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetVariableGroupHubRefreshCALVOMEXHelper")]
        public IProfiNetVariableGroupHubRefreshCALVOMEXHelper CALVOMEXHelper;

        [AppResource("DataLinkProfiNetVariableGroupRefreshService")]
        public IDataLinkProfiNetVariableGroupRefreshService GroupService;

        /// <summary>
        /// Expects ParentId, Name and Description in param. The same token goes unchanged to the
        /// update request and to UpdateGroupList, so any other fields it carries reach both.
        /// </summary>
        public void UpdateHubByParentId(JToken param)
        {
            log.Debug("修改PROFINET变量分组集线器...");
            {
                string parentId = param.Value<string>("ParentId");
                string name = param.Value<string>("Name");
                string description = param.Value<string>("Description");
                
                log.Debug("调用数据库模块获取需要修改的PROFINET变量分组集线器");
                // Set only by the Success callback. It stays null when the lookup errors or
                // returns something other than a JToken, and the check below then skips every
                // update.
                JToken hubJToken = null;
                {
                    ServerClient
                    .CreateRequest("/ProfiNet/Variable/Group/GetHubByParentId", parentId)
                    .Success(hubObject =>
                    {
                        log.Debug("数据库模块获取需要修改的PROFINET变量分组集线器");
                        hubJToken = hubObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET变量分组集线器");
                    })
                    .Request();
                }
                if(null == hubJToken)
                {
                    goto End;
                }

                log.Debug("调用数据库模块修改PROFINET变量分组集线器");
                ServerClient
                .CreateRequest("/ProfiNet/Variable/Group/UpdateHubByParentId", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改PROFINET变量分组集线器");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET变量分组集线器");
                })
                .Request();

                log.Debug("修改PROFINET变量分组集线器的全局分组");
                // The global group is keyed by the hub's ParentId, sent as DataId, so it gets the
                // same Name and Description as the hub.
                JToken updateParam = new JObject();
                updateParam["DataId"] = parentId;
                updateParam["Name"] = name;
                updateParam["Description"] = description;
                CALVOMEXHelper.UpdateGroup(updateParam);
                
                // Runs last and reuses param, whose ParentId is also the key the group list is
                // fetched by.
                GroupService.UpdateGroupList(param);
            }
            End:
            log.Debug("修改完成");
        }
    }
}
