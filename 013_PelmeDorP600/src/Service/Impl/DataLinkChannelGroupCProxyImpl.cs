using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道分组管理的代理的接口的实现
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupCProxy", Type = typeof(IDataLinkChannelGroupCProxy))]
    public class DataLinkChannelGroupCProxyImpl : IDataLinkChannelGroupCProxy
    {
        /// <summary>
        /// 代理的通用的通道分组的本地应用事件总线的应用事件处理接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupBService")]
        public IDataLinkChannelGroupBService GroupService;
        /// <summary>
        /// 代理的直接的通道分组的本地应用事件总线的本地应用事件处理接口的引用
        /// </summary>
        [AppResource("DataLinkDXChannelGroupBService")]
        public IDataLinkDXChannelGroupBService DXGroupService;

        /// <summary>
        /// 删除通道分组
        /// </summary>
        /// <param name="param">删除通道分组的原型</param>
        public void DeleteGroup(JToken param)
        {
#if DEBUG
            log.Debug("删除通道分组...");
#endif
            string category = param.Value<string>("Category");
            switch (category)
            {
                case "DX":
                    DXGroupService.DeleteGroup(param);
                    break;
                default:
                    GroupService.DeleteGroup(param);
                    break;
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
