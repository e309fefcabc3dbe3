using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道分组管理的真正的代理的接口的实现
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupFProxy", Type = typeof(IDataLinkChannelGroupFProxy))]
    public class DataLinkChannelGroupFProxyImpl : IDataLinkChannelGroupFProxy
    {
        /// <summary>
        /// 进程间的事件总线的客户端接口的引用
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通用的通道分组的本地应用事件总线的本地应用事件处理接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupBService")]
        public IDataLinkChannelGroupBService GroupService;

        /// <summary>
        /// 删除通道分组
        /// </summary>
        /// <param name="param">删除通道分组所需的参数</param>
        public void DeleteGroup(string param)
        {
#if DEBUG
            log.Debug("删除通道分组...");
#endif
            string groupId = param;

#if DEBUG
            log.Debug("调用数据库模块获取需要删除的通道分组");
#endif
            JToken groupJToken = null;

            ServerClient.CreateRequest("/Channel/GetGroup", groupId)
                .Success(groupObject =>
                {
#if DEBUG
                    log.Debug("数据库模块成功获取需要删除的通道分组");
#endif
                    groupJToken = groupObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的通道分组");
                })
                .Request();


            if (groupJToken == null)
            {
                log.Error("无法获取需要删除的通道分组");
            }
            else
            {
                GroupService.DeleteGroup(groupJToken);
            }

#if DEBUG
            log.Debug("删除完成");
#endif
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
