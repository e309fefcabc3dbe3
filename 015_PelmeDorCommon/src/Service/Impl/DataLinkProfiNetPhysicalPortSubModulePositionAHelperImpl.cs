/*
 * Looks up a PROFINET physical port submodule position by key. GetPositionByName copies the
 * caller's JSON, sets Category to "ProfiNetSubSlot" and queries /Position/GetResourceByKey. It
 * differs from the physical slot lookup only in that category value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET物理端口子模块位置A助手实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPhysicalPortSubModulePositionAHelper", Type = typeof(IDataLinkProfiNetPhysicalPortSubModulePositionAHelper))]
    public class DataLinkProfiNetPhysicalPortSubModulePositionAHelperImpl : IDataLinkProfiNetPhysicalPortSubModulePositionAHelper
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

        public JToken GetPositionByName(JToken param)
        {
            log.Debug($"获取PROFINET物理端口子模块位置...");

            // This is returned as null when the request fails or the reply is not a JToken. No
            // separate error is logged for that case.
            JToken positionJToken = null;

            log.Debug($"调用资源管理模块获取PROFINET物理端口子模块位置");

            // Cloning keeps the caller's token untouched, and any Category the caller set is
            // replaced in the copy.
            JToken param2 = param.DeepClone();
            param2["Category"] = "ProfiNetSubSlot";
            // 请求资源管理模块获取PROFINET物理端口子模块位置
            ServerClient
                .CreateRequest("/Position/GetResourceByKey", param2)
                .Success((positionObject) =>
                {
                    log.Debug($"资源管理模块成功获取PROFINET物理端口子模块位置");

                    positionJToken = positionObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"资源管理模块未能成功获取PROFINET物理端口子模块位置");
                })
                .Request();

            log.Debug($"获取完成");

            return positionJToken;
        }
    }
}
