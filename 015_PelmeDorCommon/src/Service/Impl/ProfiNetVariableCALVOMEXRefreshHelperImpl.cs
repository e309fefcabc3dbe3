/*
 * Forwards a PROFINET variable's new name and description to the project global variable module.
 * UpdateVariable sends the caller's parameter unchanged to the global variable refresh endpoint
 * and only logs the outcome, so the caller cannot tell success from failure.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET变量的刷新修改项目全局变量辅助实现
    /// </summary>  
    [AppService(Name = "ProfiNetVariableCALVOMEXRefreshHelper", Type = typeof(IProfiNetVariableCALVOMEXRefreshHelper))]
    public class ProfiNetVariableCALVOMEXRefreshHelperImpl : IProfiNetVariableCALVOMEXRefreshHelper
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 修改变量全局变量
        /// </summary>
        /// <param name="param">变量刷新参数</param>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改PROFINET变量的全局变量...");

            // 调用全局变量模块修改PROFINET变量的全局变量
            log.Debug("调用全局变量模块修改PROFINET变量的全局变量");
            // The parameter holds DataId, Name and Description as built by the variable refresh
            // service.
            ServerClient.CreateRequest("/CALVOMEX/Refresh/UpdateVariable", param)
                .Success((_) =>
                {
                    log.Debug("全局变量模块成功修改变量的全局变量");
                }).Error((ex) =>
                {
                    log.Error(ex, "全局变量模块未能成功修改变量的全局变量");
                }).Request();

            log.Debug("修改完成");
        }
    }
}
