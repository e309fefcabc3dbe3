/*
 * Allocates a channel-group pointer in the memory management service on the "/TMMM/AllocPointer"
 * route. AllocPointer passes the caller's token straight through; nothing is added, so no clone is
 * needed. The method is void. Both the Success and Error callbacks only log. A failed allocation
 * therefore shows up in the log but is not reported back to the caller.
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
    /// 内存帮助器
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupCMemoryHelper", Type = typeof(IDataLinkChannelGroupCMemoryHelper))]
    public class DataLinkChannelGroupCMemoryHelperImpl : IDataLinkChannelGroupCMemoryHelper {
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
        /// 分配指针
        /// </summary>
        /// <param name="param">参数，包括：Id、ParentId、StorageArea、PointerType、DataId、SizeType、OrderNumber、Description</param>
        public void AllocPointer(JToken param) {
            log.Debug("分配通道分组的内存分组指针...");
            log.Debug("调用内存管理模块分配通道分组的内存分组指针");
            // The caller's token is the request body itself. Any PointerType or other field must
            // already be set by the caller.
            ServerClient.CreateRequest("/TMMM/AllocPointer", param)
                .Success(delegate (object _) {
                    log.Debug("内存管理模块成功分配通道分组的内存分组指针");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "内存管理模块未能成功分配通道分组的内存分组指针");
                })
                .Request();
            // This is reached after Request() whether or not the allocation worked.
            log.Debug("分配完成");
        }
    }
}
