/*
 * Looks up a PROFINET physical slot position by key. GetPositionByName copies the caller's JSON,
 * sets Category to "ProfiNetPhysicalSlot" and queries /Position/GetResourceByKey. The reply is
 * returned as a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置列表BA助手实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModulePositionBAHelper", Type = typeof(IDataLinkProfiNetModulePositionBAHelper))]
    public class DataLinkProfiNetModulePositionBAHelperImpl : IDataLinkProfiNetModulePositionBAHelper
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
            log.Debug($"获取PROFINET模块位置...");

            // This remains null when the request fails or the reply is not a JToken, and null is
            // then returned. Unlike the lookup by data id, that case gets no extra error log here.
            JToken positionJToken = null;

            log.Debug($"调用资源管理模块获取PROFINET模块位置");

            // Cloning keeps the caller's token unchanged while the category is forced on the copy.
            JToken param2 = param.DeepClone();
            param2["Category"] = "ProfiNetPhysicalSlot";
            // 请求资源管理模块获取PROFINET模块位置
            ServerClient
                .CreateRequest("/Position/GetResourceByKey", param2)
                .Success((positionObject) =>
                {
                    log.Debug($"资源管理模块成功获取PROFINET模块位置");

                    positionJToken = positionObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"资源管理模块未能成功获取PROFINET模块位置");
                })
                .Request();

            log.Debug($"获取完成");

            return positionJToken;
        }
    }
}
