/*
 * Adds one channel-group position on the "/Position/AddResource" route, naming it after its order
 * number. AddPosition reads OrderNumber from the caller's token and deep-copies the token. It sets
 * Name, Category and Description on the copy and sends one request. The method is void and errors
 * are only logged, so a failed add is invisible to the caller.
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
    [AppService(Name = "DataLinkChannelGroupHubAPositionHelper", Type = typeof(IDataLinkChannelGroupHubAPositionHelper))]
    public class DataLinkChannelGroupHubAPositionHelperImpl : IDataLinkChannelGroupHubAPositionHelper {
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
        /// 添加位置
        /// </summary>
        /// <param name="param">参数，包括：ParentId、OrderNumber</param>
        public void AddPosition(JToken param) {
            log.Debug("添加通道分组的位置...");
            // OrderNumber is read from the original token before cloning; its text form becomes
            // the position's Name.
            int OrderNumber = param.Value<int>("OrderNumber");
            log.Debug("调用位置资源管理模块添加通道分组的位置");
            var Param = param.DeepClone();
            // For example, OrderNumber 7 gives Name "7", and that name is what a by-name lookup
            // under the same parent would then match.
            Param["Name"] = OrderNumber.ToString();
            // Category and Description are fixed and overwrite anything the caller passed.
            Param["Category"] = "ChannelGroup";
            Param["Description"] = "通道分组位置";
            ServerClient.CreateRequest("/Position/AddResource", Param)
                .Success(delegate (object _) {
                    log.Debug("位置资源管理模块成功添加通道分组的位置");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "位置资源管理模块未能成功添加通道分组的位置");
                })
                .Request();
            log.Debug("添加完成");
        }
    }
}
