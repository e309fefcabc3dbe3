/*
 * Splits the default channel group service in two: additions go to the A service and deletions to
 * the B service, with both return values and arguments passed through unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkDefaultChannelGroupService", Type = typeof(IDataLinkDefaultChannelGroupService))]
    public class DataLinkDefaultChannelGroupServiceImpl : IDataLinkDefaultChannelGroupService
    {
        /// <summary>
        /// 默认通道 A 分组服务
        /// </summary>
        [AppResource("DataLinkDefaultChannelGroupAService")]
        public IDataLinkDefaultChannelGroupAService GroupAService;

        /// <summary>
        /// 默认通道 B 分组服务
        /// </summary>
        [AppResource("DataLinkDefaultChannelGroupBService")]
        public IDataLinkDefaultChannelGroupBService GroupBService;

        public string AddGroup(JToken addGroupParam, JToken groupJToken)
        {
            return GroupAService.AddGroup(addGroupParam, groupJToken);
        }

        public void DeleteGroup(JToken param)
        {
            GroupBService.DeleteGroup(param);
        }
    }
}
