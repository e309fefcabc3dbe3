/*
 * Frees a position through the "/Position/FreeResource" route by sending the given identifier
 * string as the request body. FreePosition returns nothing. The Success callback only logs, and
 * the Error callback logs the exception without rethrowing it. As a result, the caller cannot tell
 * from this method whether the release succeeded.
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
    [AppService(Name = "DataLinkChannelGroupBPositionReleaser", Type = typeof(IDataLinkChannelGroupBPositionReleaser))]
    public class DataLinkChannelGroupBPositionReleaserImpl : IDataLinkChannelGroupBPositionReleaser {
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
        /// 释放位置
        /// </summary>
        /// <param name="param">参数，即：Id</param>
        public void FreePosition(string param) {
            log.Debug("释放内存分组的位置...");
            log.Debug("调用资源管理模块释放内存分组的位置");
            // The id string is sent unchanged, with no category or extra fields added.
            ServerClient.CreateRequest("/Position/FreeResource", param)
                .Success(delegate (object _) {
                    log.Debug("资源管理模块成功释放内存分组的位置");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "资源管理模块未能成功释放内存分组的位置");
                })
                .Request();
            // This completion message is logged whether the request succeeded or failed.
            log.Debug("释放完成");
        }
    }
}
