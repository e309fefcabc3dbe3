/*
 * Passes a module id through to the injected module F service and returns the module it yields,
 * unchanged.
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
    ///  GSD模块程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDModuleFBusinessService", Type = typeof(ITransportGSDModuleFBusinessService))]
    public class TransportGSDModuleFBusinessServiceImpl : ITransportGSDModuleFBusinessService
    {
        /// <summary>
        /// GSD模块程序服务
        /// </summary>
        [AppResource("Project.TransportGSDModuleFService")]
        public ITransportGSDModuleFService ModuleService;

        /// <summary>
        /// 获取项目的GSD模块
        /// </summary>
        /// <param name="param">模块编号</param>
        /// <returns>包含模块编号、文字标识、信息标识的模块实例</returns>
        public JToken GetModule(string param)
        {
            // There is no logging, caching or error handling here; null results and exceptions
            // from the service reach the caller directly.
            return ModuleService.GetModule(param);
        }
    }
}
