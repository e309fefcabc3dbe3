/*
 * Releases a channel-group pointer through the "/TMMM/FreePointer" route by sending its identifier
 * string. FreePointer adds nothing to the id and returns nothing. The Error callback logs the
 * exception and swallows it. A caller that needs to know the pointer was released has no signal
 * from this method beyond the log.
 */
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P600.Service;
using PelmeDor.P600.Service.Impl;

namespace PelmeDor.P600.Service.Impl {
    /// <summary>
    /// 内存释放器
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupCMemoryReleaser", Type = typeof(IDataLinkChannelGroupCMemoryReleaser))]
    public class DataLinkChannelGroupCMemoryReleaserImpl : IDataLinkChannelGroupCMemoryReleaser {
        /// <summary>
        /// 定义日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 注册事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 释放指针
        /// </summary>
        /// <param name="param">参数，即：Id</param>
        public void FreePointer(string param) {
            log.Debug("释放通道分组的内存分组指针...");
            log.Debug("调用内存管理模块释放通道分组的内存分组指针");
            // The id is sent unchanged as the request body.
            ServerClient.CreateRequest("/TMMM/FreePointer", param)
                .Success(delegate (object _) {
                    log.Debug("内存管理模块成功释放通道分组的内存分组指针");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "内存管理模块未能成功释放通道分组的内存分组指针");
                })
                .Request();
            // Logged after every call, including ones whose Error callback already fired.
            log.Debug("释放完成");
        }
    }
}
