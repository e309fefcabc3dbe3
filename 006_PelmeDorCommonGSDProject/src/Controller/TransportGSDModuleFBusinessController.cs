/*
 * Exposes GetModule under /Business/Project/GSD. It forwards its string argument to the
 * ModuleService field and returns the JToken unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD模块(F端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD模块(F端)业务控制器")]
    public class TransportGSDModuleFBusinessController
    {
        /// <summary>
        /// 模块业务
        /// </summary>
        [AppResource("Project.TransportGSDModuleFBusinessService", Description ="模块业务")]
        public ITransportGSDModuleFBusinessService ModuleService;

        /// <summary>
        /// 获取GSD模块信息
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>模块信息</returns>
        [AppUri("GetModule", Description = "获取GSD模块信息")]
        public JToken GetModule([AppParameter()] string param)
        {
            // The same endpoint name GetModule is used by the interface, port and sub module
            // controllers under longer paths; this one sits directly under /Business/Project/GSD.
            return ModuleService.GetModule(param);
        }
    }
}
