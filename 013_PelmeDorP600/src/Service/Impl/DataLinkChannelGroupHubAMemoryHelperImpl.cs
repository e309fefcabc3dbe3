/*
 * Creates a channel-group pointer in the memory management service on the "/TMMM/AddPointer" route
 * and returns the new pointer's id string. AddPointer clones the caller's parameters and fixes
 * PointerType and Description on the copy. It then sends one request, and the Success callback
 * stores the reply as a string. Used by the list builder that pairs each pointer with a group.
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
    [AppService(Name = "DataLinkChannelGroupHubAMemoryHelper", Type = typeof(IDataLinkChannelGroupHubAMemoryHelper))]
    public class DataLinkChannelGroupHubAMemoryHelperImpl : IDataLinkChannelGroupHubAMemoryHelper {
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
        /// 添加指针
        /// </summary>
        /// <param name="param">参数，包括：ParentId、StorageArea、PointerType、DataId、SizeType、OrderNumber</param>
        /// <returns>指针标识</returns>
        public string AddPointer(JToken param) {
            log.Debug("添加通道分组的内存分组指针...");
            string PointerId = null;
            log.Debug("调用内存管理模块添加通道分组的内存分组指针");
            // Cloning keeps the caller's parameters free of the two keys written below.
            var Param = param.DeepClone();
            // Replaces any PointerType the caller sent with "ChannelGroup".
            Param["PointerType"] = "ChannelGroup";
            Param["Description"] = "通道分组的内存分组指针";
            ServerClient.CreateRequest("/TMMM/AddPointer", Param)
                .Success(delegate (object pointerIdObject) {
                    log.Debug("内存管理模块成功添加通道分组的内存分组指针");
                    // A reply that is not a string becomes null through the as cast.
                    PointerId = pointerIdObject as string;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "内存管理模块未能成功添加通道分组的内存分组指针");
                })
                .Request();
            // IsNullOrEmpty treats an empty id the same as null. The caller receives that value
            // and must test it, as the list builder does before adding a group.
            if (string.IsNullOrEmpty(PointerId)) { log.Error("无法添加通道分组的内存分组指针"); }
            log.Debug("添加完成");
            return PointerId;
        }
    }
}
