/*
 * Fetches a single position by passing the caller's string unchanged to /Position/GetResource and
 * returning the reply as a JToken. Unlike the JSON-based lookups, no category is added. A null
 * result is logged as an error and returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置列表BB助手实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModulePositionBBHelper", Type = typeof(IDataLinkProfiNetModulePositionBBHelper))]
    public class DataLinkProfiNetModulePositionBBHelperImpl : IDataLinkProfiNetModulePositionBBHelper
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

        public JToken GetPosition(string param)
        {
            log.Debug($"获取PROFINET模块位置...");

            // This is left null when the request fails or the reply is not a JToken.
            JToken positionJToken = null;

            log.Debug($"调用资源管理模块获取PROFINET模块位置");

            // 请求资源管理模块获取PROFINET模块位置
            ServerClient
                .CreateRequest("/Position/GetResource", param)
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

            // The error log does not stop the method. Null goes back to the caller, who must
            // handle it.
            if(positionJToken == null)
            {
                log.Error($"无法获取PROFINET模块位置");
            }

            log.Debug($"获取完成");

            return positionJToken;
        }
    }
}
