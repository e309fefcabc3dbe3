/*
 * Deletes a CALVOMEX group by data id, passing the caller's string unchanged to
 * /CALVOMEX/DeleteGroupByDataId. The hub B service passes the hub's parent id, which is the DataId
 * the hub A service stored when it added the group. The outcome is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量分组集线器全局变量管理释放器实现类
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupHubCALVOMEXReleaser", Type = typeof(IProfiNetVariableGroupHubCALVOMEXReleaser))]
    public class ProfiNetVariableGroupHubCALVOMEXReleaserImpl : IProfiNetVariableGroupHubCALVOMEXReleaser
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        // 接口实现

        public void DeleteGroup(string param)
        {
            log.Debug($"删除PROFINET变量分组集线器的全局变量分组...");

            log.Debug($"调用全局变量管理模块删除PROFINET变量分组集线器的全局变量分组");

            // 请求全局变量管理模块删除PROFINET变量分组集线器的全局变量分组
            ServerClient
                .CreateRequest("/CALVOMEX/DeleteGroupByDataId", param)
                .Success((_) =>
                {
                    log.Debug($"全局变量管理模块成功删除PROFINET变量分组集线器的全局变量分组");
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"全局变量管理模块未能成功删除PROFINET变量分组集线器的全局变量分组");
                })
                .Request();

            // No error is passed back to the caller, so a failed deletion shows only in the log.
            log.Debug($"删除完成");
        }
    }
}
