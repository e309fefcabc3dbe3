/*
 * Exposes GetModule under /Business/Project/GSD/Port/Sub. It forwards its string argument to the
 * ModuleService field and returns one process submodule as a JToken.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD工艺子模块(F端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Port/Sub", Description = "模块参数传输GSD工艺子模块(F端)业务控制器")]
    public class TransportGSDPortSubModuleFBusinessController
    {
        /// <summary>
        /// 工艺子模块(F端)业务
        /// </summary>
        [AppResource("Project.TransportGSDPortSubModuleFBusinessService", Description ="工艺子模块(F端)业务")]
        public ITransportGSDPortSubModuleFBusinessService ModuleService;

        /// <summary>
        /// 获取GSD工艺子模块(F端)信息
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>工艺子模块(F端)信息</returns>
        [AppUri("GetModule", Description = "获取GSD工艺子模块(F端)信息")]
        public JToken GetModule([AppParameter()] string param)
        {
            // Shares the /Port/Sub path with the E-side controller, whose endpoint returns a list
            // by reference instead of one module.
            return ModuleService.GetModule(param);
        }
    }
}
