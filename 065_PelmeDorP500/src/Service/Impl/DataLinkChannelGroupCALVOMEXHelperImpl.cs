/*
 * Asks the global-variable module, over the event server bus, to create a global-variable group
 * for a channel group. A deep copy of the caller's token is tagged with Category "ChannelGroup"
 * and posted to "/CALVOMEX/AddGroup". A failure is only logged: the method returns nothing and
 * does not rethrow, so callers carry on whether or not the group was created.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelGroupCALVOMEXHelper", Type = typeof(IDataLinkChannelGroupCALVOMEXHelper))]
    public class DataLinkChannelGroupCALVOMEXHelperImpl : IDataLinkChannelGroupCALVOMEXHelper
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

        public void AddGroup(JToken param)
        {
            log.Debug("添加通道分组的全局分组...");

            log.Debug("调用全局变量管理模块添加通道分组的全局变量分组");
            // Cloning keeps the Category assignment below off the caller's token, which callers
            // build fresh but could otherwise reuse.
            JToken addGroupParam = param.DeepClone();
            addGroupParam["Category"] = "ChannelGroup";
            ServerClient.CreateRequest("/CALVOMEX/AddGroup", addGroupParam)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功添加通道分组的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功添加通道分组的全局变量分组");
                })
                .Request();

            log.Debug("添加完成");
        }
    }
}
