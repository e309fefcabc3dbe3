/*
 * Registers a position in the position resource service. AddPosition copies the caller's JSON,
 * tags the copy as a PROFINET physical slot and sends it to /Position/AddResource. The outcome is
 * only logged, and nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置列表AA助手实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModulePositionAAHelper", Type = typeof(IDataLinkProfiNetModulePositionAAHelper))]
    public class DataLinkProfiNetModulePositionAAHelperImpl : IDataLinkProfiNetModulePositionAAHelper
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

        public void AddPosition(JToken param)
        {
            log.Debug($"添加PROFINET模块位置...");

            log.Debug($"调用位置资源管理模块添加PROFINET模块位置");

            // The copy leaves the caller's token unchanged. Any Category or Description already
            // present is overwritten in the copy, so every position added through this method
            // carries the same category and description.
            JToken param2 = param.DeepClone();
            param2["Category"] = "ProfiNetPhysicalSlot";
            param2["Description"] = "PROFINET Module Position";
            // 请求位置资源管理模块添加PROFINET模块位置
            ServerClient
                .CreateRequest("/Position/AddResource", param2)
                .Success((_) =>
                {
                    log.Debug($"位置资源管理模块成功添加PROFINET模块位置");
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"位置资源管理模块未能成功添加PROFINET模块位置");
                })
                .Request();

            // This line is reached whether the request succeeded or failed, because the Error
            // callback only logs.
            log.Debug($"添加完成");
        }
    }
}
