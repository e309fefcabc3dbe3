/*
 * Forwards a request to delete a PROFINET variable list to the database module's
 * "/ProfiNet/DeleteVariableList" endpoint. The caller's string parameter is passed through
 * unchanged. Success and failure are only logged: nothing is returned or thrown, so a caller
 * cannot tell whether the deletion took place.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量数据链路层(业务逻辑)业务服务实现类。
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVariableBService", Type = typeof(IDataLinkProfiNetVariableBService))]
    public class DataLinkProfiNetVariableBServiceImpl : IDataLinkProfiNetVariableBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除PROFINET变量列表。
        /// </summary>
        /// <param name="param">服务参数。</param>
        public void DeleteVariableList(string param)
        {
            log.Debug("删除PROFINET变量列表...");
            log.Debug("调用数据库模块删除PROFINET变量列表");
            // The parameter goes out as is, with no check for null or empty.
            ServerClient.CreateRequest("/ProfiNet/DeleteVariableList", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除PROFINET变量列表");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET变量列表");
                })
                .Request();
            // Logged after Request() whether the request succeeded or failed.
            log.Debug("删除完成");
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
