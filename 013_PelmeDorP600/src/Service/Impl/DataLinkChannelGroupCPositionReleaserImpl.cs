/*
 * Frees the position a channel group occupies in two steps. One releaser looks up the position
 * record for the given ParentId and DataId, and the other frees it by that record's Id. The
 * incoming token goes to the lookup unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道分组管理C位置释放器
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupCPositionReleaser", Type = typeof(IDataLinkChannelGroupCPositionReleaser))]
    public class DataLinkChannelGroupCPositionReleaserImpl : IDataLinkChannelGroupCPositionReleaser
    {
        /// <summary>
        /// 通道分组管理A位置释放器
        /// </summary>
        [AppResource("DataLinkChannelGroupAPositionReleaser")]
        public IDataLinkChannelGroupAPositionReleaser GroupAPositionReleaser;

        /// <summary>
        /// 通道分组管理B位置释放器
        /// </summary>
        [AppResource("DataLinkChannelGroupBPositionReleaser")]
        public IDataLinkChannelGroupBPositionReleaser GroupBPositionReleaser;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 释放通道分组的位置
        /// 参数：
        /// 1. ParentId 父级Id；
        /// 2. DataId 数据组件Id；
        /// </summary>
        /// <param name="param"></param>
        public void FreePosition(JToken param)
        {
            log.Debug("释放通道分组的位置...");

            // 获取通道分组的位置
            JToken positionJToken = GroupAPositionReleaser.GetPosition(param);
            // A null lookup skips the free with no log here. A record without an Id passes null on
            // to the free call.
            if (positionJToken != null)
            {
                string positionId = positionJToken.Value<string>("Id");

                // 释放通道分组的位置
                GroupBPositionReleaser.FreePosition(positionId);
            }

            log.Debug("释放完成");
        }
    }
}
