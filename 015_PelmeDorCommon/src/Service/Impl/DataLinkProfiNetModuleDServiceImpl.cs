/*
 * Deletes a single PROFINET module by id. It reads the module record from the database service,
 * refuses modules marked IsFixed, and hands the whole record to the module B service for removal.
 * Failures are only logged, and the method returns nothing either way.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// PROFINET模块D类型服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModuleDService", Type = typeof(IDataLinkProfiNetModuleDService))]
    public class DataLinkProfiNetModuleDServiceImpl: IDataLinkProfiNetModuleDService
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
        /// 数据链路PROFINET模块B服务
        /// </summary>
        [AppResource("DataLinkProfiNetModuleBService")]
        public IDataLinkProfiNetModuleBService ModuleService;

        /// <summary>
        /// 删除PROFINET模块
        /// </summary>
        /// <param name="param">PROFINET模块eId</param>
        public void DeleteModule(string param)
        {
            log.Debug("删除PROFINET模块...");
            do
            {
                //调用数据库模块获取需要需要删除的PROFINET模块
                log.Debug("调用数据库模块获取需要需要删除的PROFINET模块");
                JToken moduleJToken = null;
                // The record is read right after Request() returns. A failed request or a
                // non-JToken reply leaves it null and ends the method before anything is deleted.
                ServerClient.CreateRequest("/ProfiNet/GetModule", param)
                    .Success(moduleObject =>
                    {
                        log.Debug("数据库模块成功获取需要需要删除的PROFINET模块");
                        moduleJToken = moduleObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要需要删除的PROFINET模块");
                    })
                    .Request();
                if(moduleJToken == null)
                {
                    log.Error("无法获取需要删除的PROFINET模块");
                    break;
                }
                // A missing IsFixed key reads as false, so only records explicitly marked as fixed
                // are kept.
                var isFixed = moduleJToken.Value<bool>("IsFixed");
                if(isFixed)
                {
                    log.Error("该PROFIENT子模块是固定模块");
                    break;
                }
                // The full fetched record, not just the id, is passed on, so the module B service
                // works from the stored data.
                ModuleService.DeleteModule(moduleJToken);
            } while (false);
            log.Debug("删除完成");
        }
    }
}
