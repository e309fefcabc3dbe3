/*
 * Fetches one hub record from the database endpoint and returns it as a JToken. Nothing else is
 * done with it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSystemSubModuleHubHelper", Type = typeof(IDataLinkProfiNetSystemSubModuleHubHelper))]
    public class DataLinkProfiNetSystemSubModuleHubHelperImpl : IDataLinkProfiNetSystemSubModuleHubHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// param is passed to GetHub unchanged. The method returns null when the request fails or
        /// the result is not a JToken; errors are logged, not thrown. It relies on Success having
        /// run before Request returns.
        /// </summary>
        public JToken GetHub(string param)
        {
            log.Debug("获取PROFINET系统子模块集线器...");

            JToken hubJToken = null;

            log.Debug("获取数据库模块获取PROFINET系统子模块集线器");
            ServerClient.CreateRequest("/ProfiNet/System/Sub/Module/GetHub", param)
                .Success(hubObject =>
                {
                    log.Debug("数据库模块成功获取PROFINET系统子模块集线器");
                    hubJToken = hubObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET系统子模块集线器");
                })
                .Request();

            log.Debug("获取完成");

            return hubJToken;
        }
    }
}
