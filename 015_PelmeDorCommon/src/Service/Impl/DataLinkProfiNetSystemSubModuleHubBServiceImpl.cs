/*
 * Deletes the hub that belongs to a given parent, together with everything created under it. The
 * hub is looked up through the database endpoint by parent id, and its Id keys the deletion of
 * port sub-modules, interface sub-modules and sub-slot positions. The hub record itself is deleted
 * last, after its children. Remote failures are only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSystemSubModuleHubBService", Type = typeof(IDataLinkProfiNetSystemSubModuleHubBService))]
    public class DataLinkProfiNetSystemSubModuleHubBServiceImpl : IDataLinkProfiNetSystemSubModuleHubBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetSystemSubModuleHubPositionReleaser")]
        public IDataLinkProfiNetSystemSubModuleHubPositionReleaser PositionReleaser;

        [AppResource("DataLinkProfiNetInterfaceSubModuleDService")]
        public IDataLinkProfiNetInterfaceSubModuleDService InterfaceSubModuleService;

        [AppResource("DataLinkProfiNetPortSubModuleFService")]
        public IDataLinkProfiNetPortSubModuleFService PortSubModuleService;

        /// <summary>
        /// param is the parent id and is sent unchanged to GetHubByParentId.
        /// </summary>
        public void DeleteHubByParentId(string param)
        {
            log.Debug("删除PROFINET系统子模块集线器...");

            // Get hub
            JToken hubJToken = null;

            log.Debug("调用数据库模块获取需要删除的PROFINET系统子模块集线器");
            ServerClient.CreateRequest("/ProfiNet/System/Sub/Module/GetHubByParentId", param)
                .Success(hubObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的PROFINET系统子模块集线器");
                    hubJToken = hubObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET系统子模块集线器");
                })
                .Request();

            // A failed lookup or a non-JToken result leaves hubJToken null, and then nothing is
            // deleted.
            if (hubJToken == null)
            {
                goto EndDel;
            }

            // Delete hub
            string hubId = hubJToken.Value<string>("Id");

            // Delete sub modules
            PortSubModuleService.DeleteModuleList(hubId);
            // Port sub-modules are removed before interface sub-modules, the reverse of the order
            // in which the add path creates them.
            InterfaceSubModuleService.DeleteModuleList(hubId);

            // Delete sub slot list
            PositionReleaser.DeletePositionList(hubId);

            log.Debug("调用数据库模块删除PROFINET系统子模块集线器");
            // No result of the child deletions is checked before the hub record itself is deleted.
            ServerClient.CreateRequest("/ProfiNet/System/Sub/Module/DeleteHub", hubId)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除PROFINET系统子模块集线器");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET系统子模块集线器");
                })
                .Request();

        EndDel:
            log.Debug("删除完成");
        }
    }
}
