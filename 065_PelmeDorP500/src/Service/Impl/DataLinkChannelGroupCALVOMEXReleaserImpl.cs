/*
 * Asks the global-variable module to delete the global-variable group tied to a channel group, by
 * posting the group's data id to "/CALVOMEX/DeleteGroupByDataId". The outcome is only logged and
 * nothing is returned, so a failed deletion does not stop the caller's remaining steps.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelGroupCALVOMEXReleaser", Type = typeof(IDataLinkChannelGroupCALVOMEXReleaser))]
    public class DataLinkChannelGroupCALVOMEXReleaserImpl : IDataLinkChannelGroupCALVOMEXReleaser
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public void DeleteGroup(string param)
        {
            log.Debug("删除通道分组的全局分组...");

            log.Debug("调用全局变量模块删除通道分组的全局变量分组");
            // The raw string is the request body; the default group B service passes the channel
            // group Id here, the same value used as DataId when the group was added.
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", param)
                .Success(_ =>
                {
                    log.Debug("全局变量模块成功删除通道分组的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量模块未能成功删除通道分组的全局变量分组");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
