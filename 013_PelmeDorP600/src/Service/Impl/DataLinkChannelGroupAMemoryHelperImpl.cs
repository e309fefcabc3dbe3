/*
 * Requests a free channel-group pointer from the memory management service and returns it to the
 * caller. GetFreePointer copies the caller's parameters, tags the copy with a pointer type, and
 * sends one request on the "/TMMM/GetFreePointer" route. The chained Success and Error callbacks
 * fill a local result. ServerClient is marked [AppResource] and is used without a null check, so
 * it must be set before the method runs.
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
    [AppService(Name = "DataLinkChannelGroupAMemoryHelper", Type = typeof(IDataLinkChannelGroupAMemoryHelper))]
    public class DataLinkChannelGroupAMemoryHelperImpl : IDataLinkChannelGroupAMemoryHelper {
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
        /// 获取可用指针
        /// </summary>
        /// <param name="param">参数，包括：ParentId、StorageArea</param>
        /// <returns>指针，包括：Id、ParentId、StorageArea、PointerType、DataId、SizeType、OrderNumber、Description</returns>
        public JToken GetFreePointer(JToken param) {
            log.Debug("获取可用的通道分组的内存分组指针...");
            JToken PointerJToken = null;
            log.Debug("调用内存管理模块获取可用的通道分组的内存分组指针");
            // DeepClone gives a private copy, so adding PointerType below leaves the caller's
            // token untouched; a null param fails here.
            var Param = param.DeepClone();
            // Forces "ChannelGroup" and replaces any PointerType the caller supplied.
            Param["PointerType"] = "ChannelGroup";
            ServerClient.CreateRequest("/TMMM/GetFreePointer", Param)
                .Success(delegate (object pointerObject) {
                    log.Debug("内存管理模块成功获取可用的通道分组的内存分组指针");
                    // A reply that is not a JToken becomes null through the as cast and is handled
                    // like a failure.
                    PointerJToken = pointerObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "内存管理模块未能成功获取可用的通道分组的内存分组指针");
                })
                .Request();
            // The result is read as soon as Request() returns. Failure is only logged, and null is
            // returned, so callers must test for null.
            if (PointerJToken == null) { log.Error("无法获取可用的通道分组的内存分组指针"); }
            log.Debug("获取完成");
            return PointerJToken;
        }
    }
}
