/*
 * Removes the submodule hub found under a given parent, together with its dependants. The hub is
 * looked up by parent ID. Its submodules, data length references and position resources are then
 * deleted, each keyed by the hub ID. The hub record itself goes last, after everything that uses
 * its ID as parent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleHubBService", Type = typeof(IDataLinkProfiNetSubModuleHubBService))]
    public class DataLinkProfiNetSubModuleHubBServiceImpl : IDataLinkProfiNetSubModuleHubBService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据库模块 - PROFINET子模块集线器 - 位置管理 - 释放
        /// </summary>
        [AppResource("ProfiNetSubModuleHubPositionReleaser")]
        public IProfiNetSubModuleHubPositionReleaser PositionReleaser;

        /// <summary>
        /// 数据库模块 - ProFINET子模块 - 数据长度 - 引用服务
        /// </summary>
        [AppResource("DataLinkProfiNetDataLengthReferenceBService")]
        public IDataLinkProfiNetDataLengthReferenceBService DataLengthReferenceService;

        /// <summary>
        /// 数据库模块 - PROFINET子模块 - 模块服务
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleFService")]
        public IDataLinkProfiNetSubModuleFService ModuleService;

        /// <summary>
        /// 删除PROFINET子模块集线器 - 根据父级ID
        /// </summary>
        /// <param name="param">父级ID</param>
        public void DeleteHubByParentId(string param)
        {
            log.Debug("删除PROFINET子模块集线器...");

            log.Debug("调用数据库模块获取需要删除的PROFINET子模块集线器");
            // The reply is cast to JObject, so an array or any other non-object reply counts as
            // not found, just like a failed request.
            JToken hubJToken = null;
            ServerClient
                    .CreateRequest("/ProfiNet/Sub/Module/GetHubByParentId", param)
                    .Success(hubObject =>
                    {
                        log.Debug("数据库模块成功获取需要删除的PROFINET子模块集线器");
                        hubJToken = hubObject as JObject;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET子模块集线器");
                    })
                    .Request();

            // If no hub is found, nothing is deleted, including the child records.
            if (hubJToken == null)
            {
                log.Error("无法获取需要删除的PROFINET子模块集线器");
            }
            else
            {
                // A hub object without an Id yields null here, and that null is then passed to
                // every delete call below.
                string hubId = hubJToken.Value<string>("Id");

                // This order is the reverse of creation in
                // DataLinkProfiNetSubModuleHubAServiceImpl.AddHub: modules first, then the data
                // length reference, then positions.
                ModuleService.DeleteModuleList(hubId);

                DataLengthReferenceService.DeleteReferenceByParentId(hubId);

                // Positions are removed as one list by the hub ID rather than one at a time.
                PositionReleaser.DeletePositionList(hubId);

                log.Debug("调用数据库模块删除PROFINET子模块集线器");
                ServerClient
                        .CreateRequest("/ProfiNet/Sub/Module/DeleteHub", hubId)
                        .Success(_ =>
                        {
                            log.Debug("数据库模块成功删除PROFINET子模块集线器");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功删除PROFINET子模块集线器");
                        })
                        .Request();
            }

            log.Debug("删除完成");
        }
    }
}
