/*
 * Deletes a port submodule given its id string, after first loading the record through the event
 * server to check it. Virtual and fixed submodules are refused with an error log. A record is
 * deleted only when both IsVirtual and IsFixed are false or missing. In that case the fetched
 * token goes to the physical delete service, which frees its position and then deletes the record.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPortSubModuleDService", Type = typeof(IDataLinkProfiNetPortSubModuleDService))]
    public class DataLinkProfiNetPortSubModuleDServiceImpl : IDataLinkProfiNetPortSubModuleDService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetPhysicalPortSubModuleBService")]
        public IDataLinkProfiNetPhysicalPortSubModuleBService ModuleService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void DeleteModule(string param)
        {
            log.Debug("删除PROFINET端口子模块...");

            {
                log.Debug("调用数据库模块获取需要需要删除的PROFINET端口子模块");

                JToken moduleJToken = null;

                void successAction(object moduleObject)
                {
                    log.Debug("数据库模块成功获取需要需要删除的PROFINET端口子模块");
                    moduleJToken = moduleObject as JToken;
                }
                void errorAction(System.Exception ex) => log.Error(ex, "数据库模块未能成功获取需要需要删除的PROFINET端口子模块");

                // The raw id string is the request payload. The fetched record must carry Id and
                // ParentId, because the physical delete service reads both from it.
                ServerClient.CreateRequest("/ProfiNet/Port/Sub/GetModule", param).Success(successAction).Error(errorAction).Request();

                // A null token covers both an error response and a result that is not a JToken; in
                // either case nothing is deleted.
                if (moduleJToken == null)
                {
                    log.Error("无法获取需要删除的PROFINET端口子模块");
                }
                else
                {
                    bool isVirtual = moduleJToken.Value<bool>("IsVirtual");

                    if (isVirtual)
                    {
                        log.Error("该PROFIENT子模块是虚拟端口子模块");
                    }
                    else
                    {
                        // IsFixed is checked only once the submodule is known to be physical.
                        bool isFixed = moduleJToken.Value<bool>("IsFixed");
                        if (isFixed)
                        {
                            log.Error("该PROFIENT子模块是固定端口子模块");
                        }
                        else
                        {
                            ModuleService.DeleteModule(moduleJToken);
                        }
                    }
                }
            }

            log.Debug("删除完成");
        }
    }
}
