/*
 * Appends one channel-group memory group on the "/TMMM/AppendGroup" route and returns its block id
 * string. AddGroup deep-copies the caller's parameters, stamps them with Category "ChannelGroup",
 * sizing values and a Description, and sends one request. The Success callback keeps the reply if
 * it is a string. The group list builder calls this once for each pointer it creates, passing that
 * pointer's id as DataId.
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
    [AppService(Name = "DataLinkChannelGroupHubBMemoryHelper", Type = typeof(IDataLinkChannelGroupHubBMemoryHelper))]
    public class DataLinkChannelGroupHubBMemoryHelperImpl : IDataLinkChannelGroupHubBMemoryHelper {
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
        /// 添加分组
        /// </summary>
        /// <param name="param">参数，包括：ParentId、DataId、StorageArea、OrderNumber</param>
        /// <returns>数据块标识</returns>
        public string AddGroup(JToken param) {
            log.Debug("添加通道分组的内存分组...");
            string BlockId = null;
            log.Debug("调用内存管理模块添加通道分组的内存分组");
            // Cloning leaves the caller's token without the four keys written below.
            var Param = param.DeepClone();
            Param["Category"] = "ChannelGroup";
            // Size 32 and MinSize 8 are fixed here for every channel-group memory group, replacing
            // any size the caller passed.
            Param["Size"] = 32;
            Param["MinSize"] = 8;
            Param["Description"] = "通道分组的内存分组";
            ServerClient.CreateRequest("/TMMM/AppendGroup", Param)
                .Success(delegate (object blockIdObject) {
                    log.Debug("内存管理模块成功添加通道分组的内存分组");
                    BlockId = blockIdObject as string;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "内存管理模块未能成功添加通道分组的内存分组");
                })
                .Request();
            // A null or empty id is only logged. The method still returns it, and the list builder
            // ignores this return value.
            if (string.IsNullOrEmpty(BlockId)) { log.Error("无法添加通道分组的内存分组"); }
            log.Debug("添加完成");
            return BlockId;
        }
    }
}
