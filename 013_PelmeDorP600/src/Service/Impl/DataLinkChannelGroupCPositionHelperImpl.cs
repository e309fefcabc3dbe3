/*
 * Looks up a channel-group position by parent and name on the "/Position/GetResourceByKey" route.
 * GetPositionByName clones the caller's parameters and adds Category "ChannelGroup", so the key
 * becomes parent, name and category. It sends one request and returns the JToken that the Success
 * callback captured. An error, a non-JToken reply, or no match all come back as null after an
 * error log.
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
    [AppService(Name = "DataLinkChannelGroupCPositionHelper", Type = typeof(IDataLinkChannelGroupCPositionHelper))]
    public class DataLinkChannelGroupCPositionHelperImpl : IDataLinkChannelGroupCPositionHelper {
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
        /// 按名称获取位置
        /// </summary>
        /// <param name="param">参数，包括：ParentId、Name</param>
        /// <returns>位置，包括：Id、ParentId、Name、Category、Description</returns>
        public JToken GetPositionByName(JToken param) {
            log.Debug("获取通道分组的位置...");
            JToken PositionJToken = null;
            log.Debug("调用资源管理模块获取通道分组的位置");
            // The deep copy leaves the caller's ParentId/Name token without the added Category.
            var Param = param.DeepClone();
            // Fixing Category narrows the key lookup to channel-group positions, even if the
            // caller passed another Category.
            Param["Category"] = "ChannelGroup";
            ServerClient.CreateRequest("/Position/GetResourceByKey", Param)
                .Success(delegate (object positionObject) {
                    log.Debug("资源管理模块成功获取通道分组的位置");
                    PositionJToken = positionObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "资源管理模块未能成功获取通道分组的位置");
                })
                .Request();
            // Null is returned here instead of throwing, so callers must check it.
            if (PositionJToken == null) { log.Error("无法获取通道分组的位置"); }
            log.Debug("获取完成");
            return PositionJToken;
        }
    }
}
