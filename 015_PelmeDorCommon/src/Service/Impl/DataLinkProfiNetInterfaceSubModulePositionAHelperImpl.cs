/*
 * Looks up a ProfiNet interface sub-module position by key through the position resource module's
 * "/Position/GetResourceByKey" request, tagging the query with the "ProfiNetSubSlot" category.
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
    /// ProfiNet接口子模块位置数据关联辅助A服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetInterfaceSubModulePositionAHelper", Type = typeof(IDataLinkProfiNetInterfaceSubModulePositionAHelper))]
    public class DataLinkProfiNetInterfaceSubModulePositionAHelperImpl : IDataLinkProfiNetInterfaceSubModulePositionAHelper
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
        /// 根据名称获取位置
        /// </summary>
        /// <param name="param">参数</param>
        public JToken GetPositionByName(JToken param)
        {
            log.Debug("调用资源管理模块获取PROFINET接口子模块位置");
            JToken positionJToken = null;
            // The parameter is deep-cloned so that adding Category does not change the caller's
            // token.
            var param2 = param.DeepClone();
            param2["Category"] = "ProfiNetSubSlot";
            // positionJToken is set only by the Success callback; a failed request, or a result
            // that is not a JToken, leaves it null, and null is returned without an error log.
            ServerClient.CreateRequest("/Position/GetResourceByKey", param2)
                .Success(positionObject =>
                {
                    log.Debug("资源管理模块成功获取PROFINET接口子模块位置");
                    positionJToken = positionObject as JToken;
                })
                .Error(ex => log.Error(ex, "资源管理模块未能成功获取PROFINET接口子模块位置"))
                .Request();

            return positionJToken;
        }
    }
}
