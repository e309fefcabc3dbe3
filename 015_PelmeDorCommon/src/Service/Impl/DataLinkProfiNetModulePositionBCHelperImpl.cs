/*
 * Binds a data item to a position. AllocPosition reads PositionId and DataId from the caller's
 * JSON and sends them to /Position/AllocResource as ResourceId and DataId. Success and failure are
 * only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置列表BC助手实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModulePositionBCHelper", Type = typeof(IDataLinkProfiNetModulePositionBCHelper))]
    public class DataLinkProfiNetModulePositionBCHelperImpl : IDataLinkProfiNetModulePositionBCHelper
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
            log.Debug($"分配PROFINET模块位置...");

            // Missing keys yield null, which is passed on as is, since no check is made before the
            // request.
            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

            log.Debug($"调用位置资源管理模块分配PROFINET模块位置");

            // 构建分配资源参数
            JToken param2 = new JObject();
            // A new object is built, so only these two fields reach the service, with PositionId
            // renamed to ResourceId. For example, PositionId "p2" and DataId "d1" give the body
            // {ResourceId:"p2", DataId:"d1"}.
            param2["ResourceId"] = positionId;
            param2["DataId"] = dataId;
            // 请求位置资源管理模块分配PROFINET模块位置
            ServerClient
                .CreateRequest("/Position/AllocResource", param2)
                .Success((_) =>
                {
                    log.Debug($"位置资源管理模块成功分配PROFINET模块位置");
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"位置资源管理模块未能成功分配PROFINET模块位置");
                })
                .Request();
            
            log.Debug($"分配完成");
        }
    }
}
