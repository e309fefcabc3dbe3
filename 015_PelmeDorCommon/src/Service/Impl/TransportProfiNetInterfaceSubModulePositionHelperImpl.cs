/*
 * Looks up the ProfiNet interface sub-module position bound to a data id by sending the caller's
 * fields plus Category "ProfiNetSubSlot" to "/Position/GetResourceByDataId", and returns the
 * position token or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet接口子模块位置传输辅助服务实现
    /// </summary>
    [AppService(Name = "TransportProfiNetInterfaceSubModulePositionHelper", Type = typeof(ITransportProfiNetInterfaceSubModulePositionHelper))]
    public class TransportProfiNetInterfaceSubModulePositionHelperImpl : ITransportProfiNetInterfaceSubModulePositionHelper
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
        /// 根据数据标识获取位置
        /// </summary>
        /// <param name="param">参数</param>
        public JToken GetPositionByDataId(JToken param)
        {
            log.Debug("获取PROFINET接口子模块位置...");

            JToken positionJToken = null;
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("DataId");

            log.Debug("调用位置资源管理模块获取PROFINET接口子模块位置");
            // The deep clone forwards every caller field, including ParentId and DataId, and adds
            // Category only on the copy, so the caller's token is left as it was.
            var param2 = param.DeepClone();
            param2["Category"] = "ProfiNetSubSlot";
            // Only the Success callback sets positionJToken; a failed request or a result that is
            // not a JToken returns null, with no error log beyond the Error handler's.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", param2)
                .Success(positionObject =>
                {
                    log.Debug("位置资源管理模块成功获取PROFINET接口子模块位置");
                    positionJToken = positionObject as JToken;
                })
                .Error(ex => log.Error(ex, "位置资源管理模块未能成功获取PROFINET接口子模块位置"))
                .Request();

            log.Debug("获取完成");

            return positionJToken;
        }
    }
}
