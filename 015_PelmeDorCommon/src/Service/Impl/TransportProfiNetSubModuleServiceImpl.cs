/*
 * Handles an update of a PROFINET submodule that moves it to another position. It reads the stored
 * module by ModuleId and refuses virtual and fixed modules with an error log. Any other module's
 * slave, new position and id are passed to the position D helper. Nothing is returned, so refusals
 * and failed lookups appear only in the log.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 传输层PROFINET子模块服务接口的实现
    /// </summary>
    [AppService(Name = "TransportProfiNetSubModuleService",
        Type = typeof(ITransportProfiNetSubModuleService))]
    public class TransportProfiNetSubModuleServiceImpl : ITransportProfiNetSubModuleService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输层PROFINET子模块位置D助手
        /// </summary>
        [AppResource("TransportProfiNetSubModulePositionDHelper")]
        public ITransportProfiNetSubModulePositionDHelper PositionHelper;

        /// <summary>
        /// 修改PROFINET子模块
        /// </summary>
        /// <param name="param">修改PROFINET子模块的参数</param>
        public void UpdateModule(JToken param)
        {
            log.Debug("修改PROFINET子模块...");
            {
                string moduleId = param.Value<string>("ModuleId");
                string positionId = param.Value<string>("PositionId");

                log.Debug("调用数据库模块获取需要修改的PROFINET子模块");

                JToken moduleJToken = null;
                // The null check below relies on Success having set moduleJToken by the time
                // Request() returns.
                ServerClient
                    .CreateRequest("/ProfiNet/Sub/GetModule", moduleId)
                    .Success(moduleObject =>
                    {
                        log.Debug("数据库模块成功获取需要修改的PROFINET子模块");
                        moduleJToken = moduleObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET子模块");
                    })
                    .Request();
                if (moduleJToken == null)
                {
                    log.Error("无法获取需要修改的PROFINET子模块");
                }
                else
                {
                    // Virtual submodules, which the virtual add path stores with IsVirtual true,
                    // are never moved through this method.
                    bool isVirtual = moduleJToken.Value<bool>("IsVirtual");
                    if (isVirtual)
                    {
                        log.Error("PROFINET虚拟子模块无法被修改");
                    }
                    else
                    {
                        var isFixed = moduleJToken.Value<bool>("IsFixed");
                        if (isFixed)
                        {
                            log.Error("PROFINET固定子模块无法被修改");
                        }
                        else
                        {
                            // The slave id comes from the stored record, not from param, so only
                            // ModuleId and PositionId are read from the request.
                            string slaveId = moduleJToken.Value<string>("ParentId");

                            JToken updateParam = new JObject();
                            updateParam["ParentId"] = slaveId;
                            updateParam["PositionId"] = positionId;
                            updateParam["DataId"] = moduleId;
                            // The helper itself skips the move when the requested position equals
                            // the current one.
                            PositionHelper.UpdatePosition(updateParam);
                        }
                    }
                }
            }
            log.Debug("修改完成");
        }
    }
}
