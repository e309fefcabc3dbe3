/*
 * Fetches an existing channel-group pointer from the memory management service through the
 * "/TMMM/GetPointerByDataId" route. GetPointer clones the caller's parameters and adds the pointer
 * type. It sends one request and lets the Success callback store the reply in a local that is
 * returned afterwards. Errors reach only the log, so null is how a caller learns the lookup
 * failed.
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
    [AppService(Name = "DataLinkChannelGroupAMemoryReleaser", Type = typeof(IDataLinkChannelGroupAMemoryReleaser))]
    public class DataLinkChannelGroupAMemoryReleaserImpl : IDataLinkChannelGroupAMemoryReleaser {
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
        /// 获取指针
        /// </summary>
        /// <param name="param">参数，包括：ParentId</param>
        /// <returns>指针，包括：Id、ParentId、StorageArea、PointerType、DataId、SizeType、OrderNumber、Description</returns>
        public JToken GetPointer(JToken param) {
            log.Debug("获取通道分组的内存分组指针...");
            JToken PointerJToken = null;
            log.Debug("调用内存管理模块获取通道分组的内存分组指针");
            // Cloning keeps the caller's token free of the PointerType key added next; a null
            // param throws on this line.
            var Param = param.DeepClone();
            Param["PointerType"] = "ChannelGroup";
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", Param)
                .Success(delegate (object pointerObject) {
                    log.Debug("内存管理模块成功获取通道分组的内存分组指针");
                    // If the reply is not a JToken, the as cast yields null and the method reports
                    // it as not found.
                    PointerJToken = pointerObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "内存管理模块未能成功获取通道分组的内存分组指针");
                })
                .Request();
            // Neither an error nor a missing pointer throws. The only signal is the null return
            // after this log line.
            if (PointerJToken == null) { log.Error("无法获取通道分组的内存分组指针"); }
            log.Debug("获取完成");
            return PointerJToken;
        }
    }
}
