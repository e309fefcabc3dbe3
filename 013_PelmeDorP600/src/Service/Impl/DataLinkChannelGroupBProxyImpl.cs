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
    [AppService(Name = "DataLinkChannelGroupBProxy", Type = typeof(IDataLinkChannelGroupBProxy))]
    public class DataLinkChannelGroupBProxyImpl : IDataLinkChannelGroupBProxy
    {
        /// <summary>
        /// 代理的通道分组的本地应用事件总线的应用事件处理接口的引用
        /// </summary>
        [AppResource("DataLinkChannelGroupAProxy")]
        public IDataLinkChannelGroupAProxy GroupServcie;

        /// <summary>
        /// 添加通道分组列表
        /// </summary>
        /// <param name="addGroupListParam">添加通道分组列表所需的部分参数</param>
        /// <param name="groupJArray">需要添加的通道分组列表的原型</param>
        public void AddGroupList(JToken addGroupListParam, JArray groupJArray)
        {
#if DEBUG
            log.Debug("添加通道分组列表...");
#endif
            if (groupJArray != null && groupJArray.Count >= 1)
            {
                foreach (JToken groupJToken in groupJArray)
                {
                    GroupServcie.AddGroup(addGroupListParam, groupJToken);
                }
            }

#if DEBUG
            log.Debug("添加完成");
#endif
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
