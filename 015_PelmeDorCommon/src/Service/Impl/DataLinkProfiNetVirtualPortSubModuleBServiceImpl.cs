/*
 * Deletes a virtual port submodule. DeleteModule reads the module Id and ParentId from the request
 * and asks the position releaser to free the position bound to that module. It then sends the
 * module id to the database module for deletion.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModuleBService", Type = typeof(IDataLinkProfiNetVirtualPortSubModuleBService))]
    public class DataLinkProfiNetVirtualPortSubModuleBServiceImpl : IDataLinkProfiNetVirtualPortSubModuleBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetPortSubModulePositionCReleaser")]
        public IDataLinkProfiNetPortSubModulePositionCReleaser PositionReleaser;

        public void DeleteModule(JToken param)
        {
            log.Debug("删除PROFINET虚拟端口子模块...");
            // Id is the submodule's own id. It is used both as DataId for the position release and
            // as the delete key.
            string moduleId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");

            JToken posDeletejParam = new JObject();
            posDeletejParam["ParentId"] = parentId;
            posDeletejParam["DataId"] = moduleId;
            // The release runs before the delete request. Since FreePosition returns nothing, the
            // delete is sent regardless of what the release did.
            PositionReleaser.FreePosition(posDeletejParam);

            log.Debug("调用数据库模块删除PROFINET虚拟端口子模块");
            // An error reply is only logged; the method returns normally either way.
            ServerClient
            .CreateRequest("/ProfiNet/Port/Sub/DeleteModule", moduleId)
            .Success(_=>
            {
                log.Debug("数据库模块成功删除PROFINET虚拟端口子模块");
            })
            .Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功删除PROFINET虚拟端口子模块");
            })
            .Request();

            log.Debug("删除完成");
        }
    }
}
