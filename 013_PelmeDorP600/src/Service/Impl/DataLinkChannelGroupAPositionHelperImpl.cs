/*
 * Asks the position resource service for a free channel-group position on the
 * "/Position/GetFreeResource" route. GetFreePosition clones the caller's parameters, stamps
 * Category "ChannelGroup" on the copy, and sends a single request. The Success callback captures
 * the reply into a local. A failed call, or a reply that is not a JToken, ends in a logged error
 * and a null return.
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
    /// 位置帮助器
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupAPositionHelper", Type = typeof(IDataLinkChannelGroupAPositionHelper))]
    public class DataLinkChannelGroupAPositionHelperImpl : IDataLinkChannelGroupAPositionHelper {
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
        /// 获取可用位置
        /// </summary>
        /// <param name="param">参数，包括：ParentId</param>
        /// <returns>位置，包括：Id、ParentId、Name、Category、Description</returns>
        public JToken GetFreePosition(JToken param) {
            log.Debug("获取可用的通道分组的位置...");
            JToken PositionJToken = null;
            log.Debug("调用资源管理模块获取可用的通道分组的位置");
            // The clone means the Category written next is never added to the caller's own token.
            var Param = param.DeepClone();
            // Overrides any Category passed in, so this helper can only look up channel-group
            // positions.
            Param["Category"] = "ChannelGroup";
            ServerClient.CreateRequest("/Position/GetFreeResource", Param)
                .Success(delegate (object positionObject) {
                    log.Debug("资源管理模块成功获取可用的通道分组的位置");
                    PositionJToken = positionObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "资源管理模块未能成功获取可用的通道分组的位置");
                })
                .Request();
            // The value is checked straight after Request(), and a null is returned rather than
            // thrown.
            if (PositionJToken == null) { log.Error("无法获取可用的通道分组的位置"); }
            log.Debug("获取完成");
            return PositionJToken;
        }
    }
}
