/*
 * Turns the port submodule list found through references into a single view token. The list comes
 * from the port submodule list service. When the list has entries, a factory builds a pojo from
 * it, and the pojo's ToView result is returned after the pojo is disposed. An empty list or a null
 * pojo gives null.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.GSD.Project.Pojo;
using PelmeDor.Common.GSD.Project.Pojo.Impl;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDPortSubModuleEService", Type = typeof(ITransportGSDPortSubModuleEService))]
    public class TransportGSDPortSubModuleEServiceImpl : ITransportGSDPortSubModuleEService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("Project.TransportGSDPortSubModuleDService")]
        public ITransportGSDPortSubModuleDService ModuleService;

        /// <summary>
        /// 通过文件id获取GSD端口子模块列表
        /// </summary>
        /// <param name="param"></param>
        public JToken GetModuleListByReference(string param)
        {
            log.Debug("获取GSD端口子模块列表...");

            // 值对象
            JToken listViewJToken = null;

            // 获取列表
            JArray listJArray = this.ModuleService.GetModuleListByReference(param);

            if (listJArray != null && listJArray.Count > 0)
            {
                // 调用工厂生产器生产对象
                GSDPortSubModulePojo pojo = new GSDPortSubModulePojoFactoryImpl().Generate(listJArray);

                if (null != pojo)
                {
                    // The view is taken before Dispose runs, and only the view token leaves this
                    // method.
                    listViewJToken = pojo.ToView();

                    pojo.Dispose();
                }
            }

            log.Debug("获取完成");

            return listViewJToken;
        }
    }
}
