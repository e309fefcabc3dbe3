/*
 * Adds a list of submodules under one parent. If the caller passes no list or an empty one, the
 * list is fetched from the hardware configuration module by the TGSDId in the parameters. Each
 * module then receives a zero-based OrderNumber and is handed, with the same parameters, to
 * ModuleAService.AddModule in array order.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleEService", Type = typeof(IDataLinkProfiNetSubModuleEService))]
    public class DataLinkProfiNetSubModuleEServiceImpl : IDataLinkProfiNetSubModuleEService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据库模块 - PROFINET子模块 - 集线器 - 助手
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleHubHelper")]
        public IDataLinkProfiNetSubModuleHubHelper HubHelper;

        /// <summary>
        /// 数据库模块 - PROFINET子模块 - 模块A服务
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleAService")]
        public IDataLinkProfiNetSubModuleAService ModuleAService;

        /// <summary>
        /// 添加PROFINET子模块列表
        /// </summary>
        /// <param name="addModuleListParam">子模块列表参数</param>
        /// <param name="moduleJArray">子模块列表</param>
        public void AddModuleList(JToken addModuleListParam, JArray moduleJArray)
        {
            log.Debug("添加PROFINET子模块列表...");

            // An empty array counts the same as null, so it triggers the hardware lookup instead
            // of adding nothing.
            if (moduleJArray == null || moduleJArray.Count < 1)
            {
                log.Debug("调用硬件配置模块获取已使用的PROFINET子模块列表");
                string tgsdId = addModuleListParam.Value<string>("TGSDId");
                ServerClient
                        .CreateRequest("/Hardware/ProfiNet/Sub/GetModuleList", tgsdId)
                        .Success(moduleListObject =>
                        {
                            log.Debug("硬件配置模块成功获取已使用的PROFINET子模块列表");
                            moduleJArray = moduleListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "硬件配置模块未能成功获取已使用的PROFINET子模块列表");
                        })
                        .Request();
            }

            // Checked again because the lookup can fail or return something other than a JArray,
            // in which case nothing is added.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                int orderNumber = 0;
                foreach (JToken module in moduleJArray)
                {
                    // Written into the module tokens themselves, so an array passed in by the
                    // caller comes back with OrderNumber set. For three modules the values are 0,
                    // 1 and 2.
                    module["OrderNumber"] = orderNumber;
                    orderNumber++;

                    ModuleAService.AddModule(addModuleListParam, module);
                }
            }

            log.Debug("添加完成");
        }
    }
}
