/*
 * Exposes GetModuleListByReference under /Business/Project/GSD/Sub. It passes its string argument
 * to the ModuleService field and returns the JToken list of submodules unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD子模块表(E端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Sub", Description = "模块参数传输GSD子模块表(E端)业务控制器")]
    public class TransportGSDSubModuleEBusinessController
    {
        /// <summary>
        /// 子模块表(E端)业务
        /// </summary>
        [AppResource("Project.TransportGSDSubModuleEBusinessService", Description ="子模块表(E端)业务")]
        public ITransportGSDSubModuleEBusinessService ModuleService;

        /// <summary>
        /// 获取子模块列表
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>子模块列表</returns>
        [AppUri("GetModuleListByReference", Description = "获取子模块列表")]
        public JToken GetModuleListByReference([AppParameter()]string param)
        {
            // Shares the /Sub path with the F-side controller, whose GetModule returns one
            // submodule instead of a list.
            return ModuleService.GetModuleListByReference(param);
        }
    }
}
