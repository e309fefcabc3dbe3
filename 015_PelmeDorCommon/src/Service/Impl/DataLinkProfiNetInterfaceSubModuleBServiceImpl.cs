/*
 * Deletes an interface submodule. It first frees the position whose DataId is the module id under
 * the given parent, then sends the delete request with the bare id. The position is released
 * before the delete request and whether or not that request succeeds. Failures are only logged,
 * and nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetInterfaceSubModuleBService", Type = typeof(IDataLinkProfiNetInterfaceSubModuleBService))]
    public class DataLinkProfiNetInterfaceSubModuleBServiceImpl : IDataLinkProfiNetInterfaceSubModuleBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Finds and frees the position entry that points at the module being deleted.
        /// </summary>
        [AppResource("DataLinkProfiNetInterfaceSubModulePositionCReleaser")]
        public IDataLinkProfiNetInterfaceSubModulePositionCReleaser PositionReleaser;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// param must carry Id (the module) and ParentId (its parent). These become DataId and
        /// ParentId for the position lookup.
        /// </summary>
        public void DeleteModule(JToken param)
        {
            log.Debug("删除PROFINET接口子模块...");

            string moduleId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");

            JToken posParam = new JObject();
            posParam["ParentId"] = parentId;
            posParam["DataId"] = moduleId;
            PositionReleaser.FreePosition(posParam);

            log.Debug("调用数据库模块删除PROFINET接口子模块");

            // Only the id string is sent, not the whole param.
            ServerClient.CreateRequest("/ProfiNet/Interface/Sub/DeleteModule", moduleId)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功删除PROFINET接口子模块");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET接口子模块");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
