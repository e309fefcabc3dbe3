/*
 * Returns the submodule hub record that the database module sends back for the supplied value,
 * using a single /ProfiNet/Sub/Module/GetHub request.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleHubHelper", Type = typeof(IDataLinkProfiNetSubModuleHubHelper))]
    public class DataLinkProfiNetSubModuleHubHelperImpl : IDataLinkProfiNetSubModuleHubHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET子模块集线器
        /// </summary>
        /// <returns>PROFINET子模块集线器</returns>
        public JToken GetHub(string param)
        {
            log.Debug("获取PROFINET子模块集线器...");

            // Assigned only by the Success callback and read after Request() returns. A failed
            // request, or a reply that is not a JToken, leaves it null.
            JToken hubJToken = null;

            log.Debug("获取数据库模块获取PROFINET子模块集线器");
            ServerClient
                    .CreateRequest("/ProfiNet/Sub/Module/GetHub", param)
                    .Success(hubObject =>
                    {
                        log.Debug("数据库模块成功获取PROFINET子模块集线器");
                        hubJToken = hubObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET子模块集线器");
                    })
                    .Request();

            log.Debug("获取完成");

            // Unlike the delete path in DataLinkProfiNetSubModuleHubBServiceImpl, any JToken kind
            // is accepted here, not only an object.
            return hubJToken;
        }
    }
}
