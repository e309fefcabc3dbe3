/*
 * Exposes GetModuleListByReference under /Business/Project/GSD. It passes its string argument to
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
    /// 模块参数传输GSD模块表(E端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD模块表(E端)业务控制器")]
    public class TransportGSDModuleEBusinessController
    {
        /// <summary>
        /// 模块表(E端)业务
        /// </summary>
        [AppResource("Project.TransportGSDModuleEBusinessService", Description ="模块表(E端)业务")]
        public ITransportGSDModuleEBusinessService ModuleService;

        /// <summary>
        /// 获取GSD模块列表
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>模块列表</returns>
        [AppUri("GetModuleListByReference", Description = "获取GSD模块列表")]
        public JToken GetModuleListByReference([AppParameter()]string param)
        {
            // Returns a JToken although it is described as a module list; whether the result is an
            // array is decided by the service.
            return ModuleService.GetModuleListByReference(param);
        }
    }
}
