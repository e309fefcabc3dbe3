/*
 * Binds a data item to a position. AllocPosition reads PositionId and DataId from the caller's
 * JSON and sends them to /Position/AllocResource as ResourceId and DataId. The D helper calls it
 * after freeing a module's old position.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置C助手实现类
    /// </summary>
    [AppService(Name = "TransportProfiNetModulePositionCHelper", Type = typeof(ITransportProfiNetModulePositionCHelper))]
    public class TransportProfiNetModulePositionCHelperImpl : ITransportProfiNetModulePositionCHelper
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        // 接口实现

        public void AllocPosition(JToken param)
        {
            log.Debug($"分配PROFINET模块的位置...");

            // Missing keys give null, which is sent on without a check.
            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

            log.Debug($"调用位置资源管理模块分配PROFINET模块的位置");

            // 构建分配资源参数
            JToken param2 = new JObject();
            // Only these two fields reach the service, with PositionId renamed. For example,
            // PositionId "p2" with DataId "d1" becomes {ResourceId:"p2", DataId:"d1"}.
            param2["ResourceId"] = positionId;
            param2["DataId"] = dataId;
            // 请求位置资源管理模块分配PROFINET模块的位置
            ServerClient
                .CreateRequest("/Position/AllocResource", param2)
                .Success((_) =>
                {
                    log.Debug($"位置资源管理模块成功分配PROFINET模块的位置");
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"位置资源管理模块未能成功分配PROFINET模块的位置");
                })
                .Request();

            // The outcome is only logged, and no result goes back to the D helper.
            log.Debug($"分配完成");
        }
    }
}
