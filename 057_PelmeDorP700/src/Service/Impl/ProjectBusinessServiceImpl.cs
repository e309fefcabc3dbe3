/*
 * Wraps DataLinkProjectService. Startup and Shutdown log a start and an end message and call
 * straight through to the injected service. There is no try/catch here, so an exception from that
 * service ends the method before the end message is logged.
 */
namespace PelmeDor.P700.Service.Impl
{
    using NLog;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 项目业务服务实现。
    /// </summary>
    [AppService(Name = "ProjectBusinessService", Type = typeof(IProjectBusinessService))]
    public class ProjectBusinessServiceImpl : IProjectBusinessService
    {
        /// <summary>
        /// 项目数据联系服务。
        /// </summary>
        [AppResource("DataLinkProjectService")]
        public IDataLinkProjectService ProjectService;

        /// <summary>
        /// 记录日志。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 打开项目。
        /// </summary>
        public void Startup()
        {
            log.Debug("打开项目...");
            // Runs the request sequence that starts the GSD modules and loads or adds the project.
            ProjectService.Startup();
            log.Debug("打开完成");
        }

        /// <summary>
        /// 关闭项目。
        /// </summary>
        public void Shutdown()
        {
            log.Debug("关闭项目...");
            ProjectService.Shutdown();
            log.Debug("关闭完成");
        }
    }
}
