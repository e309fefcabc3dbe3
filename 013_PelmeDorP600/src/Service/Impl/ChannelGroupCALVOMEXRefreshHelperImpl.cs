/*
 * Passes a channel group's variable-group update to the event server at "/CALVOMEX/UpdateGroup"
 * and logs the outcome. Both group refresh services call it after renaming a group, so the
 * variable group gets the group's new name and description.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(
        Name = "ChannelGroupCALVOMEXRefreshHelper",
        Type = typeof(IChannelGroupCALVOMEXRefreshHelper)
    )]
    public class ChannelGroupCALVOMEXRefreshHelperImpl : IChannelGroupCALVOMEXRefreshHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void UpdateGroup(JToken param)
        {
            log.Debug("修改通道分组的全局变量分组...");
            log.Debug("调用全局变量管理模块修改通道分组的全局变量分组");
            // The body is the caller's object with DataId, Name and Description. A failure is only
            // logged and the method returns normally, so the caller cannot tell success from
            // failure.
            ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", param)
                .Success(_ => {
                    log.Debug("全局变量管理模块成功修改通道分组的全局变量分组");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量管理模块未能成功修改通道分组的全局变量分组");
                })
                .Request();
            log.Debug("修改完成");
        }
    }
}
