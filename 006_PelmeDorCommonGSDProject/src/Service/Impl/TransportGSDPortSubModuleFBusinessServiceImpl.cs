/*
 * Passes a module id through to the injected port sub-module F service and returns the module it
 * yields, with no logic of its own.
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
    ///  GSD端口子模块F程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDPortSubModuleFBusinessService", Type = typeof(ITransportGSDPortSubModuleFBusinessService))]
    public class TransportGSDPortSubModuleFBusinessServiceImpl : ITransportGSDPortSubModuleFBusinessService
    {
        /// <summary>
        /// GSD端口子模块程序服务
        /// </summary>
        [AppResource("Project.TransportGSDPortSubModuleFService")]
        public ITransportGSDPortSubModuleFService ModuleService;

        /// <summary>
        /// 获取项目的GSD端口子模块F
        /// </summary>
        /// <param name="param">模块编号</param>
        /// <returns>GSD端口子模块F</returns>
        public JToken GetModule(string param)
        {
            // There is no logging, caching or error handling here; null results and exceptions
            // from the service reach the caller unchanged.
            return ModuleService.GetModule(param);
        }
    }
}
