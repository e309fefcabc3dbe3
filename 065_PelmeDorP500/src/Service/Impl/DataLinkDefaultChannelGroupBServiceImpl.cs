/*
 * Deletes a default channel group in three steps: its channels through the default channel
 * service, its global-variable group through the CALVOMEX releaser, and finally its database row
 * through "/Channel/DeleteGroup". Each step logs its own failure and the next step still runs. The
 * HP510 group service also delegates deletion here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkDefaultChannelGroupBService", Type = typeof(IDataLinkDefaultChannelGroupBService))]
    public class DataLinkDefaultChannelGroupBServiceImpl : IDataLinkDefaultChannelGroupBService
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

        /// <summary>
        /// 通道分组 CALVOMEX 释放器
        /// </summary>
        [AppResource("DataLinkChannelGroupCALVOMEXReleaser")]
        public IDataLinkChannelGroupCALVOMEXReleaser CALVOMEXReleaser;

        /// <summary>
        /// 默认通道服务
        /// </summary>
        [AppResource("DataLinkDefaultChannelService")]
        public IDataLinkDefaultChannelService ChannelService;

        public void DeleteGroup(JToken param)
        {
            log.Debug("删除默认通道分组...");
            
            // Only the Id field is read; the DeleteGroupList rows in the group service supply it.
            string groupId = param.Value<string>("Id");

            // Channels and the global group are removed before the group row, so the row is
            // deleted last.
            ChannelService.DeleteChannelList(groupId);
            CALVOMEXReleaser.DeleteGroup(groupId);

            log.Debug("调用数据库模块删除通道分组");
            ServerClient.CreateRequest("/Channel/DeleteGroup", groupId)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除通道分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除通道分组");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
