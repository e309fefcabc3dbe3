/*
 * Fetches the ProfiNet interface sub-module position bound to a data id from
 * "/Position/GetResourceByDataId", with the query tagged as category "ProfiNetSubSlot". The result
 * is returned as a JToken, and an error is logged when nothing comes back.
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
    /// ProfiNet接口子模块位置数据关联A服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetInterfaceSubModulePositionAReleaser", Type = typeof(IDataLinkProfiNetInterfaceSubModulePositionAReleaser))]
    public class DataLinkProfiNetInterfaceSubModulePositionAReleaserImpl : IDataLinkProfiNetInterfaceSubModulePositionAReleaser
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
        /// 获取位置
        /// </summary>
        /// <param name="param">参数</param>
        public JToken GetPoistion(JToken param)
        {
            log.Debug("获取PROFINET接口子模块位置...");

            JToken positionJToken = null;

            log.Debug("调用位置资源管理模块获取PROFINET接口子模块位置");
            // Cloning keeps the caller's token free of the added Category key; any other fields
            // the caller sent are forwarded as they are.
            var param2 = param.DeepClone();
            param2["Category"] = "ProfiNetSubSlot";
            // The Success callback is the only place positionJToken is assigned; a result that is
            // not a JToken leaves it null.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", param2)
                .Success(positionObject =>
                {
                    log.Debug("位置资源管理模块成功获取PROFINET接口子模块位置");
                    positionJToken = positionObject as JToken;
                })
                .Error(ex => log.Error(ex, "位置资源管理模块未能成功获取PROFINET接口子模块位置"))
                .Request();

            // A null result is logged as an error but still returned, so callers must check for
            // null.
            if (positionJToken is null)
            {
                log.Error("无法获取PROFINET接口子模块位置");
            }

            log.Debug("获取完成");

            return positionJToken;
        }
    }
}
