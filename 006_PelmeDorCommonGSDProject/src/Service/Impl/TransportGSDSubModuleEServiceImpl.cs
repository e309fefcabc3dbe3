/*
 * Gets the GSD submodules that match a reference from the D service, builds a submodule pojo from
 * them with GSDSubModulePojoFactoryImpl, and returns the pojo's view. An empty list or a null pojo
 * returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.GSD.Project.Pojo;
using PelmeDor.Common.GSD.Project.Pojo.Impl;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输GSD子模块服务E
    /// </summary>
    [AppService(Name = "Project.TransportGSDSubModuleEService", Type = typeof(ITransportGSDSubModuleEService))]
    public class TransportGSDSubModuleEServiceImpl : ITransportGSDSubModuleEService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GSD子模块服务D
        /// </summary>
        [AppResource("Project.TransportGSDSubModuleDService")]
        public ITransportGSDSubModuleDService ModuleService;

        /// <summary>
        /// 根据引用条件获取GSD子模块列表 
        /// </summary>
        public JToken GetModuleListByReference(string param)
        {
            log.Debug("获取项目的GSD子模块列表...");

            JToken moduleListView = null;

            JArray moduleList = ModuleService.GetModuleListByReference(param);

            // The do/while(false) runs once, and each break skips to the log and return.
            do
            {
                if (moduleList == null || moduleList.Count < 1)
                {
                    break;
                }

                GSDSubModulePojo modulePojo = new GSDSubModulePojoFactoryImpl().Generate(moduleList);

                if (modulePojo == null)
                {
                    break;
                }

                moduleListView = modulePojo.ToView();
                // The pojo is disposed only after ToView, because the view is read from it.
                modulePojo.Dispose();
            } while (false);

            log.Debug("获取完成");

            return moduleListView;
        }
    }
}
