/*
 * Opens and closes the GSD project by forwarding Startup and Shutdown to the injected project
 * service, logging before and after each call.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目GSD配置服务实现
    /// </summary>
    [AppService(Name = "Project.GSDProjectBusinessService", Type = typeof(IGSDProjectBusinessService))]
    public class GSDProjectBusinessServiceImpl : IGSDProjectBusinessService
    {
        /// <summary>
        /// 数据链路GSD项目服务
        /// </summary>
        [AppResource("Project.DataLinkGSDProjectService")]
        public IDataLinkGSDProjectService ProjectService;

        /// <summary>
        /// 打开GSD项目
        /// </summary>
        public void Startup()
        {
            log.Debug("打开GSD项目...");
            // Nothing is caught here, so an exception thrown by the project service propagates to
            // the caller without the second log line.
            ProjectService.Startup();
            log.Debug("打开完成");
        }

        /// <summary>
        /// 关闭GSD项目
        /// </summary>
        public void Shutdown()
        {
            log.Debug("关闭GSD项目...");
            ProjectService.Shutdown();
            log.Debug("关闭完成");
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
