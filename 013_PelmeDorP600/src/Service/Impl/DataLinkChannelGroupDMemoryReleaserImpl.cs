using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 为通道分组释放内存的辅助接口的实现
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupDMemoryReleaser", Type = typeof(IDataLinkChannelGroupDMemoryReleaser))]
    public class DataLinkChannelGroupDMemoryReleaserImpl : IDataLinkChannelGroupDMemoryReleaser
    {
        /// <summary>
        /// 进程间通信的客户端接口的引用
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 清理通道分组的内存分组
        /// </summary>
        /// <param name="param">清理通道分组的内存分组所需的参数</param>
        public void ClearGroup(string param)
        {
#if DEBUG
            log.Debug("清理通道分组的内存分组...");
#endif
#if DEBUG
            log.Debug("调用内存管理模块清空通道分组的内存分组");
#endif
            ServerClient.CreateRequest("/TMMM/ClearGroup", param)
                .Success(_ =>
                {
#if DEBUG
                    log.Debug("内存管理模块成功清空通道分组的内存分组");
#endif
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功清空通道分组的内存分组");
                })
                .Request();
#if DEBUG
            log.Debug("清理完成");
#endif
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
