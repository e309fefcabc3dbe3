/*
 * Finds the physical slot position held by a data item. GetPositionByDataId copies the caller's
 * JSON, sets Category to "ProfiNetPhysicalSlot" and queries /Position/GetResourceByDataId. The D
 * helper uses the result to decide whether a module's position has changed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置A助手
    /// </summary>
    [AppService(Name = "TransportProfiNetModulePositionAHelper", Type = typeof(ITransportProfiNetModulePositionAHelper))]
    public class TransportProfiNetModulePositionAHelperImpl : ITransportProfiNetModulePositionAHelper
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

        public JToken GetPositionByDataId(JToken param)
        {
            log.Debug($"获取PROFINET模块的位置...");

            // This is left null on a failed request or a reply that is not a JToken. Null is
            // logged as an error below and still returned.
            JToken positionJToken = null;

            log.Debug($"调用位置资源管理模块获取PROFINET模块的位置");

            // Cloning leaves the caller's token untouched while the category is set on the copy.
            JToken param2 = param.DeepClone();
            param2["Category"] = "ProfiNetPhysicalSlot";
            // 请求位置资源管理模块获取PROFINET模块的位置
            ServerClient
                .CreateRequest("/Position/GetResourceByDataId", param2)
                .Success((positionObject) =>
                {
                    log.Debug($"位置资源管理模块成功获取PROFINET模块的位置");

                    positionJToken = positionObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"位置资源管理模块未能成功获取PROFINET模块的位置");
                })
                .Request();

            if(positionJToken == null)
            {
                log.Error($"无法获取PROFINET模块的位置");
            }

            log.Debug($"获取完成");

            return positionJToken;
        }
    }
}
