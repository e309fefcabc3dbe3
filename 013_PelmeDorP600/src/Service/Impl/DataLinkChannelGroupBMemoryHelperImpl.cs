/*
 * Reads a channel-group memory group from the memory management service by key on the
 * "/TMMM/GetGroupByKey" route. GetGroup clones the caller's parameters and adds Category
 * "ChannelGroup". It sends one request and keeps whatever JToken the Success callback delivers.
 * The returned block is null when the call errs or replies with another type, and that case is
 * only logged.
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
    [AppService(Name = "DataLinkChannelGroupBMemoryHelper", Type = typeof(IDataLinkChannelGroupBMemoryHelper))]
    public class DataLinkChannelGroupBMemoryHelperImpl : IDataLinkChannelGroupBMemoryHelper {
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
        /// 获取分组
        /// </summary>
        /// <param name="param">参数，包括：ParentId、</param>
        /// <returns>数据块，包括：Id、ParentId、DataId、Category、Type、SType、StorageArea、Size、MinSize、Count、Offset</returns>
        public JToken GetGroup(JToken param) {
            log.Debug("获取通道分组的内存分组...");
            JToken BlockJToken = null;
            log.Debug("调用内存管理模块获取通道分组的内存分组");
            // The clone keeps the Category key out of the token the caller passed in; a null param
            // throws here.
            var Param = param.DeepClone();
            // Any Category supplied by the caller is replaced, so the lookup is always scoped to
            // channel groups.
            Param["Category"] = "ChannelGroup";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", Param)
                .Success(delegate (object blockObject) {
                    log.Debug("内存管理模块成功获取通道分组的内存分组");
                    BlockJToken = blockObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "内存管理模块未能成功获取通道分组的内存分组");
                })
                .Request();
            // No exception leaves this method, so a null return is the caller's only failure
            // signal.
            if (BlockJToken == null) { log.Error("无法获取通道分组的内存分组"); }
            log.Debug("获取完成");
            return BlockJToken;
        }
    }
}
