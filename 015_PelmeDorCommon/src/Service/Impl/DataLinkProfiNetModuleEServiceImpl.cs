/*
 * Adds a list of PROFINET modules under one parent and numbers them in order. When the caller
 * passes no modules, the list of used modules is fetched from the hardware configuration service
 * by the TGSDId in the parameters. Each module is then given an OrderNumber and forwarded, with
 * the same parameters, to the module A service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块E类型服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModuleEService", Type = typeof(IDataLinkProfiNetModuleEService))]
    public class DataLinkProfiNetModuleEServiceImpl: IDataLinkProfiNetModuleEService
    {
        /// <summary>
        /// 日志
        /// </summary> 
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链路PROFINET模块A服务
        /// </summary>
        [AppResource("DataLinkProfiNetModuleAService")]
        public IDataLinkProfiNetModuleAService ModuleAService;

        /// <summary>
        /// 添加PROFINET模块列表
        /// </summary>
        /// <param name="addModuleListParam">添加PROFINET模块列表参数</param>
        /// <param name="moduleJArray">PROFINET模块数组</param>
        public void AddModuleList(JToken addModuleListParam, JArray moduleJArray)
        {
            log.Debug("添加PROFINET模块列表...");
            // A null array and an empty array both trigger the fetch. A non-empty array from the
            // caller is used as given, and no request is made.
            if(moduleJArray == null || moduleJArray.Count < 1)
            {
                //调用硬件配置模块获取已使用的模块列表
                log.Debug("调用硬件配置模块获取已使用的PROFINET模块列表");
                var tgsdId = addModuleListParam.Value<string>("TGSDId");
                ServerClient.CreateRequest("/Hardware/ProfiNet/GetModuleList", tgsdId)
                    .Success(moduleListObject =>
                    {
                        log.Debug("硬件配置模块成功获取已使用的PROFINET模块列表");
                        // Reassigning the parameter only changes the local reference; the caller's
                        // variable is not affected.
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取已使用的PROFINET模块列表");
                    })
                    .Request();
            }
            // If the fetch failed or returned a non-array, nothing is added, and only the
            // callback's error log records it.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                var orderNumberIndex = 0;
                foreach (var moduleJToken in moduleJArray)
                {
                    // OrderNumber follows array position starting at zero; for example, three
                    // modules get 0, 1 and 2. It is written into each token before the module A
                    // service sees it, so a caller-supplied array is changed in place.
                    moduleJToken["OrderNumber"] = orderNumberIndex;
                    orderNumberIndex += 1;
                    ModuleAService.AddModule(addModuleListParam, moduleJToken);
                }
            }
            log.Debug("添加完成");
        }
    }
}
