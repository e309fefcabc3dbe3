/*
 * Fetches one channel-group position by its identifier from the "/Position/GetResource" route.
 * Unlike the JToken-based lookups, GetPosition takes a plain string and sends it as the request
 * body unchanged, with no clone and no Category tag. The Success callback captures the reply. An
 * error or a non-JToken reply leaves the result null, and that is logged and returned.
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
    [AppService(Name = "DataLinkChannelGroupBPositionHelper", Type = typeof(IDataLinkChannelGroupBPositionHelper))]
    public class DataLinkChannelGroupBPositionHelperImpl : IDataLinkChannelGroupBPositionHelper {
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
        /// <param name="param">参数，包括：Id</param>
        /// <returns>数据块，包括：Id、ParentId、Name、Category、Description</returns>
        public JToken GetPosition(string param) {
            log.Debug("获取通道分组的位置...");
            JToken PositionJToken = null;
            log.Debug("调用资源管理模块获取通道分组的位置");
            // The string id goes out as is. Nothing here limits the lookup to channel groups, so
            // the id alone selects the position.
            ServerClient.CreateRequest("/Position/GetResource", param)
                .Success(delegate (object positionObject) {
                    log.Debug("资源管理模块成功获取通道分组的位置");
                    // Any reply type other than JToken is turned into null by the cast.
                    PositionJToken = positionObject as JToken;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "资源管理模块未能成功获取通道分组的位置");
                })
                .Request();
            // A null return, not an exception, tells the caller the position was not found.
            if (PositionJToken == null) { log.Error("无法获取通道分组的位置"); }
            log.Debug("获取完成");
            return PositionJToken;
        }
    }
}
