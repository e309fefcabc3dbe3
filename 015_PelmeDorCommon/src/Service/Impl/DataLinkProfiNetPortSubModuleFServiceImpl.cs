/*
 * Deletes every PROFINET port submodule under one parent module. The submodule list is fetched
 * from the database view service by the parent module id, and each entry is handed to the port
 * submodule B service. A failed request, a non-array reply or an empty list leaves everything in
 * place, and only the final debug line is written.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// PROFINET端口子模块F类型服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPortSubModuleFService", Type = typeof(IDataLinkProfiNetPortSubModuleFService))]
    public class DataLinkProfiNetPortSubModuleFServiceImpl: IDataLinkProfiNetPortSubModuleFService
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
        /// 数据链路数据链路PROFINET端口子模块B服务
        /// </summary>
        [AppResource("DataLinkProfiNetPortSubModuleBService")]
        public IDataLinkProfiNetPortSubModuleBService ModuleBService;

        /// <summary>
        /// 删除PROFINET端口子模块列表
        /// </summary>
        /// <param name="param">PROFINET端口父模块eId</param>
        public void DeleteModuleList(string param)
        {
            log.Debug("删除PROFINET端口子模块列表...");
            do
            {
                //调用数据库模块获取需要删除的子模块列表
                log.Debug("调用数据库模块获取需要删除的PROFINET端口子模块列表");
                // Read right after Request() returns, so it holds a value only if the Success
                // callback ran first.
                JArray moduleJArray = null;
                ServerClient.CreateRequest("/View/ProfiNet/Port/Sub/GetModuleList", param)
                    .Success(moduleListObject =>
                    {
                        log.Debug("数据库模块成功获取需要删除的PROFINET端口子模块列表");
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET端口子模块列表");
                    })
                    .Request();
                // Neither a null nor an empty list is logged as an error here; only the request's
                // Error callback records a failure.
                if(moduleJArray == null)
                {
                    break;
                }
                if (moduleJArray.Count < 1)
                {
                    break;
                }
                // Each entry goes over as a full record, in the order the view service returned
                // them.
                foreach (var moduleJToken in moduleJArray)
                {
                    ModuleBService.DeleteModule(moduleJToken);
                }
            } while (false);
            log.Debug("删除完成");
        }
    }
}
