/*
 * Exposes GetModule under /Business/Project/GSD/Interface/Sub. It forwards its string argument to
 * the ModuleService field and returns the JToken unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD接口子模块(F端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Interface/Sub", Description = "模块参数传输GSD接口子模块(F端)业务控制器")]
    public class TransportGSDInterfaceSubModuleBusinessController
    {
        /// <summary>
        /// 接口子模块业务
        /// </summary>
        [AppResource("Project.TransportGSDInterfaceSubModuleBusinessService", Description ="接口子模块业务")]
        public ITransportGSDInterfaceSubModuleBusinessService ModuleService;

        /// <summary>
        /// 获取GSD接口子模块信息
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>接口子模块信息</returns>
        [AppUri("GetModule", Description = "获取GSD接口子模块信息")]
        public JToken GetModule([AppParameter()] string param)
        {
            // Other controllers also expose a GetModule endpoint, each under its own AppController
            // path, so the path is what tells this one apart.
            return ModuleService.GetModule(param);
        }
    }
}
