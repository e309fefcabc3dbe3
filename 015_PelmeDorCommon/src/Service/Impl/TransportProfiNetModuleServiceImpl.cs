/*
 * Moves a PROFINET module to a new position. The module named by ModuleId is read from the
 * database service, and fixed modules are refused. A request combining the module's own ParentId
 * with the caller's PositionId is then passed to the position D helper. Nothing is returned; each
 * failure is logged and ends the method early.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// 数据链路PROFINET模块服务实现类
    /// </summary>
    [AppService(Name = "TransportProfiNetModuleService", Type = typeof(ITransportProfiNetModuleService))]
    public class TransportProfiNetModuleServiceImpl: ITransportProfiNetModuleService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET模块位置D助手
        /// </summary>
        [AppResource("TransportProfiNetModulePositionDHelper")]
        public ITransportProfiNetModulePositionDHelper PositionHelper;

        /// <summary>
        /// 修改PROFINET模块
        /// </summary>
        /// <param name="param">修改PROFIETN模块参数</param>
        public void UpdateModule(JToken param)
        {
            log.Debug("修改PROFINET模块...");
            do
            {
                //获取参数
                var moduleId = param.Value<string>("ModuleId");
                // ModuleId and PositionId are the only caller fields used; anything else in param
                // is ignored.
                var positionId = param.Value<string>("PositionId");

                //调用数据库模块获取需要修改的PROFINET模块
                log.Debug("调用数据库模块获取需要修改的PROFINET模块");
                JToken moduleJToken = null;
                ServerClient.CreateRequest("/ProfiNet/GetModule", moduleId)
                    .Success(moduleObject =>
                    {
                        log.Debug("数据库模块成功获取需要修改的PROFINET模块");
                        moduleJToken = moduleObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET模块");
                    })
                    .Request();
                if(moduleJToken == null)
                {
                    log.Error("无法获取需要修改的PROFINET模块");
                    break;
                }
                // A missing IsFixed key reads as false, so the position of such a module can still
                // be changed.
                var isFixed = moduleJToken.Value<bool>("IsFixed");
                if(isFixed)
                {
                    log.Error("PROFINET固定模块无法被修改");
                    break;
                }
                // The parent comes from the stored module record, not from the caller, so this
                // path cannot move a module to a different parent.
                var parentId = moduleJToken.Value<string>("ParentId");

                JToken positionParam = new JObject();
                positionParam["ParentId"] = parentId;
                positionParam["PositionId"] = positionId;
                // DataId carries the caller's ModuleId, which is the same id used to fetch the
                // module above.
                positionParam["DataId"] = moduleId;
                PositionHelper.UpdatePosition(positionParam);
            } while (false);
            log.Debug("修改完成");
        }
    }
}
