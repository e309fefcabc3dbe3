/*
 * Exposes GetAssignList under /Business/Project/GSD. It hands its string argument to the
 * AssignService field and returns the JArray it gets back.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD分配表(B端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD分配表(B端)业务控制器")]
    public class TransportGSDAssignBBusinessController
    {
        /// <summary>
        /// 分配表(B端)业务
        /// </summary>
        [AppResource("Project.TransportGSDAssignBBusinessService", Description ="分配表(B端)业务")]
        public ITransportGSDAssignBBusinessService AssignService;

        /// <summary>
        /// 获取GSD分配表(B端)列表
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>分配表(B端)列表</returns>
        [AppUri("GetAssignList", Description = "获取GSD分配表(B端)列表")]
        public JArray GetAssignList([AppParameter()] string param)
        {
            // The argument is documented only as a general parameter. Nothing here reads it, so
            // its format is set by the service.
            return AssignService.GetAssignList(param);
        }
    }
}
