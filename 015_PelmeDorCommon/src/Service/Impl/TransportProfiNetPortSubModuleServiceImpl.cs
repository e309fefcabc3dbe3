/*
 * Handles a request to move a PROFINET port submodule to another position. UpdateModule loads the
 * stored submodule by ModuleId and refuses modules marked virtual or fixed. It then passes the
 * stored ParentId, the requested PositionId and the module id to the position D helper, which does
 * the actual move. Each refusal or failed lookup is logged, and the method returns without
 * changing anything.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetPortSubModuleService", Type = typeof(ITransportProfiNetPortSubModuleService))]
    public class TransportProfiNetPortSubModuleServiceImpl : ITransportProfiNetPortSubModuleService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportProfiNetPortSubModulePositionDHelper")]
        public ITransportProfiNetPortSubModulePositionDHelper PositionHelper;

        public void UpdateModule(JToken param)
        {
            log.Debug("修改PROFINET端口子模块...");
            
            // The request only needs ModuleId and PositionId.
            string moduleId = param.Value<string>("ModuleId");
            string positionId = param.Value<string>("PositionId");

            log.Debug("调用数据库模块获取需要修改的PROFINET端口子模块");
            JToken moduleJToken = null;
            {
                ServerClient
                .CreateRequest("/ProfiNet/Port/Sub/GetModule", moduleId)
                .Success(moduleObject =>
                {
                    log.Debug("数据库模块成功获取需要修改的PROFINET端口子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET端口子模块");
                })
                .Request();
            }
            // A failed request or a non-JToken reply leaves this null, and nothing is changed.
            if (null == moduleJToken)
            {
                log.Error("无法获取需要修改的PROFINET端口子模块");
                goto End;
            }

            // Virtual submodules stop here before the fixed check. This includes those added by
            // DataLinkProfiNetVirtualPortSubModuleAService, which sets both flags.
            bool isVirtual = moduleJToken.Value<bool>("IsVirtual");
            if (isVirtual)
            {
                log.Error("PROFINET虚拟端口子模块无法被修改");
                goto End;
            }

            bool isFixed = moduleJToken.Value<bool>("IsFixed");
            if (isFixed)
            {
                log.Error("PROFINET固定端口子模块无法被修改");
                goto End;
            }

            // Taken from the stored record rather than from the request, so the position helper
            // looks up the current position under the module's actual parent.
            string parentId = moduleJToken.Value<string>("ParentId");
                
            JToken updatejParam = new JObject();
            updatejParam["ParentId"] = parentId;
            updatejParam["PositionId"] = positionId;
            updatejParam["DataId"] = moduleId;
            PositionHelper.UpdatePosition(updatejParam);

            End:
            log.Debug("修改完成");
        }
    }
}
