/*
 * Builds the view of a GSD module list for a reference Id. The raw module array comes from the
 * module D service, a GSDModulePojoFactoryImpl turns it into a GSDModulePojo, and the pojo's
 * ToView result is returned.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Pojo;
using PelmeDor.Common.GSD.Project.Pojo.Impl;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输自动配置的GSD模块E服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDModuleEService", Type = typeof(ITransportGSDModuleEService))]
    public class TransportGSDModuleEServiceImpl : ITransportGSDModuleEService
    {
        /// <summary>
        /// 传输自动配置的GSD模块D服务
        /// </summary>
        [AppResource("Project.TransportGSDModuleDService")]
        public ITransportGSDModuleDService ModuleService;

        /// <summary>
        /// 获取GSD模块列表
        /// </summary>
        /// <param name="param">子模块引用的父级Id</param>
        /// <returns>GSD模块列表的JSON</returns>
        public JToken GetModuleListByReference(string param)
        {
            log.Debug("获取项目的GSD模块列表...");

            // 获取GSD模块列表
            JToken moduleJToken = null;
            // Null and empty arrays both return null before any pojo is built, so the factory only
            // ever sees a non-empty array.
            JArray moduleJArray = ModuleService.GetModuleListByReference(param);
            if (moduleJArray == null)
            {
                log.Debug("获取完成");
                return null;
            }

            if (moduleJArray.Count < 1)
            {
                log.Debug("获取完成");
                return null;
            }

            // A new factory is created on each call. A null pojo also ends the method with null.
            GSDModulePojo modulePojo = new GSDModulePojoFactoryImpl().Generate(moduleJArray);
            if (modulePojo == null)
            {
                log.Debug("获取完成");
                return null;
            }
            // The view is taken before the pojo is disposed; keep that order when changing this.
            moduleJToken = modulePojo.ToView();
            modulePojo.Dispose();

            log.Debug("获取完成");

            return moduleJToken;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
