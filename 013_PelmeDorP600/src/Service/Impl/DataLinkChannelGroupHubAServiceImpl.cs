/*
 * Creates a channel-group hub record through the "/Channel/Group/AddHub" route and returns the new
 * hub's id string. AddHub sends the caller's token unchanged, because it adds no fields. The
 * Success callback keeps the reply when it is a string. A failed call, a non-string reply, or an
 * empty id is logged as an error, and that null or empty value is returned.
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
    /// 数据服务
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupHubAService", Type = typeof(IDataLinkChannelGroupHubAService))]
    public class DataLinkChannelGroupHubAServiceImpl : IDataLinkChannelGroupHubAService {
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
        /// 添加集线器
        /// </summary>
        /// <param name="param">参数，包括：ParentId、StorageArea、OrderNumber、UnitSize、GroupType</param>
        /// <returns>集线器标识</returns>
        public string AddHub(JToken param) {
            log.Debug("添加通道分组集线器...");
            string HubId = null;
            log.Debug("调用数据库模块添加通道分组集线器");
            // Parameters are forwarded as is, so ParentId, StorageArea and the other hub fields
            // must be complete in the caller's token.
            ServerClient.CreateRequest("/Channel/Group/AddHub", param)
                .Success(delegate (object hubIdObject) {
                    log.Debug("数据库模块成功添加通道分组集线器");
                    // The as cast turns any reply that is not a string into null.
                    HubId = hubIdObject as string;
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功添加通道分组集线器");
                })
                .Request();
            // Empty strings count as failure too, and the caller receives whatever value was
            // captured.
            if (string.IsNullOrEmpty(HubId)) { log.Error("无法添加通道分组集线器"); }
            log.Debug("添加完成");
            return HubId;
        }
    }
}
