/*
 * Wraps the data-link project service in open and close log lines, so the
 * "/Business/Project/Startup" route reaches DataLinkProjectServiceImpl through Startup here.
 * Shutdown is forwarded the same way.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using NLog;

namespace PelmeDor.P500.Service.Impl {
    /// <summary>
    /// <para>工程业务服务</para>
    /// </summary>
    [AppService(
        Name = "ProjectBusinessService",
        Type = typeof(IProjectBusinessService)
    )]
    public class ProjectBusinessServiceImpl : IProjectBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        //===== 共有 =====

        /// <summary>
        /// <para>工程服务</para>
        /// </summary>
        [AppResource("DataLinkProjectService")]
        public IDataLinkProjectService ProjectService;

        /// <summary>
        /// <para>启动</para>
        /// </summary>
        public void Startup() {
            log.Debug("打开项目...");

            // Exceptions from the inner startup are not caught here, so the closing log line
            // appears only after that call returns normally.
            ProjectService.Startup();

            log.Debug("打开完成");
        }

        /// <summary>
        /// <para>关闭</para>
        /// </summary>
        public void Shutdown() {
            log.Debug("关闭项目...");

            ProjectService.Shutdown();

            log.Debug("关闭完成");
        }
    }
}
