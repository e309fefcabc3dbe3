using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道分组管理的代理的接口的实现
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupAProxy", Type = typeof(IDataLinkChannelGroupAProxy))]
    public class DataLinkChannelGroupAProxyImpl : IDataLinkChannelGroupAProxy
    {
        /// <summary>
        /// 通用的通道分组的本地应用事件总线的应用事件处理接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupAService")]
        public IDataLinkChannelGroupAService GroupService;
        /// <summary>
        /// 直接的通道分组的本地应用事件总线的应用事件处理接口的引用
        /// </summary>
        [AppResource("DataLinkDXChannelGroupAService")]
        public IDataLinkDXChannelGroupAService DXGroupService;

        /// <summary>
        /// 添加通道分组
        /// </summary>
        /// <param name="addGroupParam">添加通道分组所需的部分参数</param>
        /// <param name="groupJToken">需要添加的通道分组的原型</param>
        /// <returns>成功时返回添加通道分组的标识，失败时返回null</returns>
        public string AddGroup(JToken addGroupParam, JToken groupJToken)
        {
#if DEBUG
            log.Debug("添加通道分组...");
#endif
            string groupId = null;

            string category = groupJToken.Value<string>("Category");
            switch (category)
            {
                case "DX":
                    groupId = DXGroupService.AddGroup(addGroupParam, groupJToken);
                    break;
                default:
                    groupId = GroupService.AddGroup(addGroupParam, groupJToken);
                    break;
            }

#if DEBUG
            log.Debug("添加完成");
#endif
            return groupId;
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
