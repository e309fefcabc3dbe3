/*
 * Passes a module id through to the injected sub-module F service and returns the module it
 * yields, adding no logic of its own.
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
    ///  GSD子模块程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDSubModuleFBusinessService", Type = typeof(ITransportGSDSubModuleFBusinessService))]
    public class TransportGSDSubModuleFBusinessServiceImpl : ITransportGSDSubModuleFBusinessService
    {
        /// <summary>
        /// GSD子模块程序服务
        /// </summary>
        [AppResource("Project.TransportGSDSubModuleFService")]
        public ITransportGSDSubModuleFService ModuleService;

        /// <summary>
        /// 获取项目的GSD子模块
        /// </summary>
        /// <param name="param">模块编号</param>
        /// <returns>包含模块编号、文字标识、信息标识的模块实例</returns>
        public JToken GetModule(string param)
        {
            // There is no logging, caching or error handling here; a null result or an exception
            // from the service goes straight to the caller.
            return ModuleService.GetModule(param);
        }
    }
}
