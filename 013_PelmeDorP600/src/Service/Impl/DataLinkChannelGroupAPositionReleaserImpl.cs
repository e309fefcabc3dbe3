/*
 * Looks up the channel-group position tied to a data id through the
 * "/Position/GetResourceByDataId" route of the resource service. GetPosition copies the
 * parameters, adds Category "ChannelGroup", and issues one request. The Success callback fills a
 * local that is returned once Request() comes back. Errors from the call and non-JToken replies
 * both surface to the caller only as null.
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
    /// 位置释放器
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupAPositionReleaser", Type = typeof(IDataLinkChannelGroupAPositionReleaser))]
    public class DataLinkChannelGroupAPositionReleaserImpl : IDataLinkChannelGroupAPositionReleaser {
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
        /// 获取位置
        /// </summary>
        /// <param name="param">参数，包括：ParentId</param>
        /// <returns>位置，包括：Id、ParentId、Name、Category、Description</returns>
        public JToken GetPosition(JToken param) {
            log.Debug("获取通道分组的位置...");
            JToken PositionJToken = null;
            log.Debug("调用资源管理模块获取通道分组的位置");
            // Working on a deep copy keeps the caller's parameter object unchanged when Category
            // is set below.
            var Param = param.DeepClone();
            Param["Category"] = "ChannelGroup";
            ServerClient.CreateRequest("/Position/GetResourceByDataId", Param)
                .Success(delegate (object positionObject) {
                    log.Debug("资源管理模块成功获取通道分组的位置");
                    // The as cast turns an unexpected reply type into null instead of throwing.
                    PositionJToken = positionObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "资源管理模块未能成功获取通道分组的位置");
                })
                .Request();
            // Failure is logged here, and the same null is then returned to the caller.
            if (PositionJToken == null) { log.Error("无法获取通道分组的位置"); }
            log.Debug("获取完成");
            return PositionJToken;
        }
    }
}
