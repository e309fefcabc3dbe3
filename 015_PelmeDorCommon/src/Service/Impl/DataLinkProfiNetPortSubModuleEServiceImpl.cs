/*
 * Adds a list of PROFINET port submodules and numbers them in order. If the caller passes none,
 * the used port submodules are fetched from the hardware configuration service by the TGSDId in
 * the parameters. Each submodule then gets an OrderNumber and is sent, with the same parameters,
 * to the port submodule A service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// PROFINET端口子模块E类型服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPortSubModuleEService", Type = typeof(IDataLinkProfiNetPortSubModuleEService))]
    public class DataLinkProfiNetPortSubModuleEServiceImpl : IDataLinkProfiNetPortSubModuleEService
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
        /// 数据链路PROFINET系统子模块集线器助手
        /// </summary>
        [AppResource("DataLinkProfiNetSystemSubModuleHubHelper")]
        public IDataLinkProfiNetSystemSubModuleHubHelper HubHelper;

        /// <summary>
        /// 数据链路PROFINET端口子模块A服务
        /// </summary>
        [AppResource("DataLinkProfiNetPortSubModuleAService")]
        public IDataLinkProfiNetPortSubModuleAService ModuleAService;


        /// <summary>
        /// 添加PROFINET端口子模块列表
        /// </summary>
        /// <param name="addModuleListParam">添加PROFINET端口子模块列表参数</param>
        /// <param name="moduleJArray">PROFINET端口子模块数组</param>
        public void AddModuleList(JToken addModuleListParam, JArray moduleJArray)
        {
            log.Debug("添加PROFINET端口子模块列表...");
            // Null and empty arrays are treated alike. A non-empty array from the caller skips the
            // request entirely.
            if(moduleJArray == null || moduleJArray.Count < 1)
            {
                //调用硬件配置模块获取已使用的子模块列表
                log.Debug("调用硬件配置模块获取已使用的PROFINET端口子模块列表");
                var tgsdId = addModuleListParam.Value<string>("TGSDId");
                // If this request fails or returns something other than a JArray, moduleJArray
                // keeps its null or empty value and no submodule is added. The failure is only
                // logged.
                ServerClient.CreateRequest("/Hardware/ProfiNet/Port/Sub/GetModuleList", tgsdId)
                    .Success(moduleListObject =>
                    {
                        log.Debug("硬件配置模块成功获取已使用的PROFINET端口子模块列表");
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取已使用的PROFINET端口子模块列表");
                    })
                    .Request();
            }
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                var orderNumberIndex = 0;
                foreach (var moduleJToken in moduleJArray)
                {
                    // Numbering restarts at zero on every call and follows array order; for
                    // example, two ports get 0 and 1. The tokens are changed in place, including
                    // those the caller passed in.
                    moduleJToken["OrderNumber"] = orderNumberIndex;
                    orderNumberIndex += 1;
                    ModuleAService.AddModule(addModuleListParam, moduleJToken);
                }
            }
            log.Debug("添加完成");
        }
    }
}
