/*
 * Passes a module id through to the injected interface sub-module service and returns the module
 * it yields, adding no logic of its own.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    ///  GSD接口子模块程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDInterfaceSubModuleBusinessService", Type = typeof(ITransportGSDInterfaceSubModuleBusinessService))]
    public class TransportGSDInterfaceSubModuleBusinessServiceImpl : ITransportGSDInterfaceSubModuleBusinessService
    {
        /// <summary>
        /// GSD接口子模块程序服务
        /// </summary>
        [AppResource("Project.TransportGSDInterfaceSubModuleService")]
        public ITransportGSDInterfaceSubModuleService ModuleService;

        /// <summary>
        /// 获取项目的GSD接口子模块
        /// </summary>
        /// <param name="param">模块编号</param>
        /// <returns>包含模块编号、文字标识、信息标识的模块实例</returns>
        public JToken GetModule(string param)
        {
            // There is no logging, caching or error handling here; null results and exceptions
            // from the service go straight to the caller.
            return ModuleService.GetModule(param);
        }
    }
}
