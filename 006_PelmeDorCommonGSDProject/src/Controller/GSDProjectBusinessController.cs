/*
 * Exposes a single Startup endpoint that calls the ProjectService field's Startup with no
 * arguments and returns nothing, so any refresh of GSD project data is done entirely by the
 * service.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD项目业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Project", Description ="GSD项目业务控制器")]
    public class GSDProjectBusinessController
    {
        /// <summary>
        /// GSD项目业务服务
        /// </summary>
        [AppResource("Project.GSDProjectBusinessService", Description ="GSD项目业务服务")]
        public IGSDProjectBusinessService ProjectService;

        /// <summary>
        /// 刷新GSD项目
        /// </summary>
        [AppUri("Startup", Description = "刷新GSD项目")]
        public void Startup()
        {
            ProjectService.Startup();
        }
    }
}
