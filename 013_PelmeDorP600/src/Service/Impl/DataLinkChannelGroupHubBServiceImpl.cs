/*
 * Deletes the channel-group hub records that belong to one parent through the
 * "/Channel/Group/DeleteHubByParentId" route. DeleteHubByParentId sends the parent identifier
 * string unchanged and returns nothing. The Error callback logs the exception without rethrowing
 * it. The caller therefore has no signal of failure other than the log.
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
    [AppService(Name = "DataLinkChannelGroupHubBService", Type = typeof(IDataLinkChannelGroupHubBService))]
    public class DataLinkChannelGroupHubBServiceImpl : IDataLinkChannelGroupHubBService {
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
        /// 删除集线器
        /// </summary>
        /// <param name="param">集线器父标识</param>
        public void DeleteHubByParentId(string param) {
            log.Debug("删除通道分组集线器...");
            log.Debug("调用数据库模块删除通道分组集线器");
            // The parent id string is the entire request body.
            ServerClient.CreateRequest("/Channel/Group/DeleteHubByParentId", param)
                .Success(delegate (object _) {
                    log.Debug("数据库模块成功删除通道分组集线器");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功删除通道分组集线器");
                })
                .Request();
            // Logged after every call, including failed ones.
            log.Debug("删除完成");
        }
    }
}
