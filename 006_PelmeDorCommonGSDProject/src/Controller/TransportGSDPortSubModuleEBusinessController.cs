/*
 * Exposes GetModuleListByReference under /Business/Project/GSD/Port/Sub. It passes its string
 * argument to the ModuleService field and returns the JToken list of process submodules unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD工艺子模块(E端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Port/Sub", Description = "模块参数传输GSD工艺子模块(E端)业务控制器")]
    public class TransportGSDPortSubModuleEBusinessController
    {
        /// <summary>
        /// 工艺子模块(E端)业务
        /// </summary>
        [AppResource("Project.TransportGSDPortSubModuleEBusinessService", Description ="工艺子模块(E端)业务")]
        public ITransportGSDPortSubModuleEBusinessService ModuleService;

        /// <summary>
        /// 获取工艺子模块列表
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>工艺子模块列表</returns>
        [AppUri("GetModuleListByReference", Description = "获取工艺子模块列表")]
        public JToken GetModuleListByReference([AppParameter()]string param)
        {
            // The same endpoint name appears in the module and sub module E-side controllers, and
            // only the AppController path separates this one.
            return ModuleService.GetModuleListByReference(param);
        }
    }
}
