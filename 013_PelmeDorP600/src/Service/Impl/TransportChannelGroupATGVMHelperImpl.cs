/*
 * Forwards a channel group's new name and description to the global variable module over the event
 * bus. The caller's token, with DataId, Name and Description, goes to the CALVOMEX update route
 * unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 传输通道分组管理A全局变量管理助手
    /// </summary>
    [AppService(Name = "TransportChannelGroupATGVMHelper", Type = typeof(ITransportChannelGroupATGVMHelper))]
    public class TransportChannelGroupATGVMHelperImpl : ITransportChannelGroupATGVMHelper
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改通道分组的全局变量分组
        /// 参数：
        /// 1. DataId 通道分组的Id；
        /// 2. Name 名称；
        /// 3. Description 描述。
        /// </summary>
        /// <param name="param"></param>
        public void UpdateGroup(JToken param)
        {
            log.Debug("修改通道分组的全局变量分组...");

            // 调用全局变量管理模块修改通道分组的全局变量分组
            log.Debug("调用全局变量管理模块修改通道分组的全局变量分组");
            // The reply value is ignored, and errors are only logged. The method returns nothing,
            // so the caller cannot learn whether the global variable group changed.
            ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", param)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功修改通道分组的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功修改通道分组的全局变量分组");
                })
                .Request();

            log.Debug("修改完成");
        }
    }
}
