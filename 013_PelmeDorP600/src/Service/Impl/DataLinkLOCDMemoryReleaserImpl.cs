/*
 * Sends a pointer id string to /TMMM/FreePointer and only logs the outcome.
 * DataLinkLOCEMemoryReleaserImpl.FreeGroup calls it last, after the pointer's group was cleared or
 * not found, so the pointer is freed whenever the pointer lookup succeeded.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkLOCDMemoryReleaser", Type = typeof(IDataLinkLOCDMemoryReleaser))]
    public class DataLinkLOCDMemoryReleaserImpl : IDataLinkLOCDMemoryReleaser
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
        public void FreePointer(string param)
        {
            log.Debug("释放通道控制器的内存分组指针...");
            log.Debug("调用内存管理模块释放通道控制器的内存分组指针");
            // Errors are logged and swallowed; callers get no signal either way.
            ServerClient.CreateRequest("/TMMM/FreePointer", param).Success((_) =>
            {
                log.Debug("内存管理模块成功释放通道控制器的内存分组指针");
            }).Error((ex) =>
            {
                log.Error(ex, "内存管理模块未能成功释放通道控制器的内存分组指针");
            }).Request();
            log.Debug("释放完成");
        }
    }
}
