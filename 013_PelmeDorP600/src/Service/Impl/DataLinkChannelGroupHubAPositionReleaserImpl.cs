/*
 * Deletes all channel-group positions under a parent through the "/Position/DeleteResourceList"
 * route. DeletePositionList sends the parent identifier string unchanged and returns nothing. The
 * Error callback logs and swallows the exception. A caller therefore cannot learn from this method
 * whether the positions were actually removed.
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
    [AppService(Name = "DataLinkChannelGroupHubAPositionReleaser", Type = typeof(IDataLinkChannelGroupHubAPositionReleaser))]
    public class DataLinkChannelGroupHubAPositionReleaserImpl : IDataLinkChannelGroupHubAPositionReleaser {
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
        /// 删除位置列表
        /// </summary>
        /// <param name="param">参数，即：ParentId</param>
        public void DeletePositionList(string param) {
            log.Debug("删除通道分组的位置列表...");
            log.Debug("调用位置资源管理模块删除通道分组的位置列表");
            // The parent id string is the request body; no Category is attached.
            ServerClient.CreateRequest("/Position/DeleteResourceList", param)
                .Success(delegate (object _) {
                    log.Debug("位置资源管理模块成功删除通道分组的位置列表");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "位置资源管理模块未能成功删除通道分组的位置列表");
                })
                .Request();
            // Reached after every request, successful or not.
            log.Debug("删除完成");
        }
    }
}
