/*
 * Deletes a physical port submodule in two steps. It first frees the position that holds the
 * submodule's id, then asks the event server to delete the record. Both steps use Id and ParentId
 * from the given token, and the delete request is sent with the bare id string rather than a
 * token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPhysicalPortSubModuleBService", Type = typeof(IDataLinkProfiNetPhysicalPortSubModuleBService))]
    public class DataLinkProfiNetPhysicalPortSubModuleBServiceImpl : IDataLinkProfiNetPhysicalPortSubModuleBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetPortSubModulePositionCReleaser")]
        public IDataLinkProfiNetPortSubModulePositionCReleaser PositionReleaser;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void DeleteModule(JToken param)
        {
            log.Debug("删除PROFINET物理端口子模块...");

            string id = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");

            {
                // Freeing runs first and returns nothing to check, so the delete request is sent
                // whether or not a matching position was found.
                JToken param2 = new JObject();
                param2["ParentId"] = parentId;
                param2["DataId"] = id;
                PositionReleaser.FreePosition(param2);
            }

            {
                log.Debug("调用数据库模块删除PROFINET物理端口子模块");

                // The success and error callbacks only log, so the method returns normally either
                // way and callers cannot tell whether the delete worked.
                void successAction(object _)
                {
                    log.Debug("数据库模块成功删除PROFINET物理端口子模块");
                }
                void errorAction(System.Exception ex) => log.Error(ex, "数据库模块未能成功删除PROFINET物理端口子模块");

                ServerClient.CreateRequest("/ProfiNet/Port/Sub/DeleteModule", id).Success(successAction).Error(errorAction).Request();
            }
            log.Debug("删除完成");
        }
    }
}
