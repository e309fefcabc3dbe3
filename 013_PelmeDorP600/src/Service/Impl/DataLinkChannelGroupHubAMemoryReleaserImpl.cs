/*
 * Deletes every channel-group pointer under one parent through the "/TMMM/DeletePointerList"
 * route. DeletePointerList sends the parent identifier string unchanged and returns nothing.
 * Success and Error are only logged, so a failed deletion stays silent to the caller apart from
 * the log.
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
    [AppService(Name = "DataLinkChannelGroupHubAMemoryReleaser", Type = typeof(IDataLinkChannelGroupHubAMemoryReleaser))]
    public class DataLinkChannelGroupHubAMemoryReleaserImpl : IDataLinkChannelGroupHubAMemoryReleaser {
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
        /// 删除指针列表
        /// </summary>
        /// <param name="param">参数，即：ParentId</param>
        public void DeletePointerList(string param) {
            log.Debug("删除通道分组的内存分组指针列表...");
            log.Debug("调用内存管理模块删除通道分组的内存分组指针列表");
            // The parent id is the whole request body; no category or filter is added here.
            ServerClient.CreateRequest("/TMMM/DeletePointerList", param)
                .Success(delegate (object _) {
                    log.Debug("内存管理模块成功删除通道分组的内存分组指针列表");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "内存管理模块未能成功删除通道分组的内存分组指针列表");
                })
                .Request();
            // Logged after every call, whatever the outcome of the request.
            log.Debug("删除完成");
        }
    }
}
