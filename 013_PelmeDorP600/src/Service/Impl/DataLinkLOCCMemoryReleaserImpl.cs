/*
 * Sends a group id string to /TMMM/ClearGroup and logs the result without returning it.
 * DataLinkLOCEMemoryReleaserImpl.FreeGroup calls it only when a group was found for the pointer,
 * and frees the pointer afterwards.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkLOCCMemoryReleaser", Type = typeof(IDataLinkLOCCMemoryReleaser))]
    public class DataLinkLOCCMemoryReleaserImpl : IDataLinkLOCCMemoryReleaser
    {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        public void ClearGroup(string param)
        {
            log.Debug("清理通道控制器内存分组...");
            log.Debug("调用内存管理模块清空通道控制器内存分组");
            // A failed clear is only logged, so the pointer release that follows in FreeGroup
            // still runs.
            ServerClient.CreateRequest("/TMMM/ClearGroup", param).Success((_) =>
            {
                log.Debug("内存管理模块成功清空通道控制器内存分组");
            }).Error((ex) =>
            {
                log.Error(ex, "内存管理模块未能成功清空通道控制器内存分组");
            }).Request();
            log.Debug("清理完成");
        }
    }
}
