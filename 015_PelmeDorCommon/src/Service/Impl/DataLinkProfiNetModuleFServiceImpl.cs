/*
 * Deletes every PROFINET module listed under a parent device. The module list is read from the
 * database view service by the parent id, and each entry is passed in turn to the module B
 * service. A failed request, a non-array reply and an empty list all end the method without
 * deleting anything.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// PROFINET模块F类型服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModuleFService", Type = typeof(IDataLinkProfiNetModuleFService))]
    public class DataLinkProfiNetModuleFServiceImpl: IDataLinkProfiNetModuleFService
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
        /// 数据链路数据链路PROFINET模块B服务
        /// </summary>
        [AppResource("DataLinkProfiNetModuleBService")]
        public IDataLinkProfiNetModuleBService ModuleBService;

        /// <summary>
        /// 删除PROFINET模块列表
        /// </summary>
        /// <param name="param">主站父设备eId</param>
        public void DeleteModuleList(string param)
        {
            log.Debug("删除PROFINET模块列表...");
            do
            {
                //调用数据库模块获取需要删除的PROFINET模块列表
                log.Debug("调用数据库模块获取需要删除的PROFINET模块列表");
                // Stays null unless the Success callback has run by the time Request() returns.
                JArray moduleJArray = null;
                ServerClient.CreateRequest("/View/ProfiNet/GetModuleList", param)
                    .Success(moduleListObject =>
                    {
                        log.Debug("数据库模块成功获取需要删除的PROFINET模块列表");
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET模块列表");
                    })
                    .Request();
                // A null list gets no log entry of its own here; the request's Error callback is
                // the only record of a failure.
                if(moduleJArray == null)
                {
                    break;
                }
                if (moduleJArray.Count < 1)
                {
                    break;
                }
                // Entries are passed in the order the view service returned them, each as a full
                // record rather than an id.
                foreach (var moduleJToken in moduleJArray)
                {
                    ModuleBService.DeleteModule(moduleJToken);
                }
            } while (false);
            log.Debug("删除完成");
        }
    }
}
