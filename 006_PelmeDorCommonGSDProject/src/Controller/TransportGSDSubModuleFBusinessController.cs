/*
 * Exposes GetModule under /Business/Project/GSD/Sub. It forwards its string argument to the
 * ModuleService field and returns one submodule's information as a JToken.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD子模块表(F端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Sub", Description = "模块参数传输GSD子模块表(F端)业务控制器")]
    public class TransportGSDSubModuleFBusinessController
    {
        /// <summary>
        /// 子模块表(F端)业务
        /// </summary>
        [AppResource("Project.TransportGSDSubModuleFBusinessService", Description ="子模块表(F端)业务")]
        public ITransportGSDSubModuleFBusinessService ModuleService;

        /// <summary>
        /// 获取GSD子模块信息
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>子模块信息</returns>
        [AppUri("GetModule", Description = "获取GSD子模块信息")]
        public JToken GetModule([AppParameter()] string param)
        {
            // Nothing here checks the argument, so a null or empty string reaches the service
            // unchanged.
            return ModuleService.GetModule(param);
        }
    }
}
