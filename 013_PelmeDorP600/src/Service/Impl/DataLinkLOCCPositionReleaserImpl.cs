/*
 * Frees the position a channel controller holds by chaining three injected releasers. FreePosition
 * first removes the controller's DataId from the channel-group hub's position list. It then asks
 * the group A releaser for the position the controller occupies and passes that position's Id to
 * the group B releaser. If no position is found the method returns early, after the hub list
 * removal has already happened.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道控制器的位置释放服务
    /// </summary>
    [AppService(Name = "DataLinkLOCCPositionReleaser", Type = typeof(IDataLinkLOCCPositionReleaser))]
    public class DataLinkLOCCPositionReleaserImpl : IDataLinkLOCCPositionReleaser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 引用资源

        /// <summary>
        /// 组A的通道控制器的位置释放服务
        /// </summary>
        [AppResource("DataLinkLOCAPositionReleaser")]
        public IDataLinkLOCAPositionReleaser GroupAPositionReleaser;

        /// <summary>
        /// 组B的通道控制器的位置释放服务
        /// </summary>
        [AppResource("DataLinkLOCBPositionReleaser")]
        public IDataLinkLOCBPositionReleaser GroupBPositionReleaser;

        /// <summary>
        /// 通道分组汇总的位置释放服务
        /// </summary>
        [AppResource("DataLinkChannelGroupHubAPositionReleaser")]
        public IDataLinkChannelGroupHubAPositionReleaser ChannelGroupHubPositionReleaser;

        #endregion

        #region 释放位置

        /// <summary>
        /// 释放通道控制器的位置
        /// </summary>
        /// <param name="param">通道控制器ID</param>
        public void FreePosition(JToken param)
        {
            log.Debug("释放通道控制器的位置...");

            // DataId is read only for the hub call. The whole param is passed to the group A
            // lookup.
            string dataId = param.Value<string>("DataId"); //设备ID

            //从列表中移除位置
            ChannelGroupHubPositionReleaser.DeletePositionList(dataId);

            //获取设备所在的位置
            JToken groupAPositionJToken = GroupAPositionReleaser.GetPosition(param);
            // An unknown position ends the method without calling the group B releaser, and the
            // hub entry removed above stays removed.
            if (groupAPositionJToken == null) return;
            // The group B releaser receives only the position ID, read from the Id key of the
            // lookup result.
            string positionId = groupAPositionJToken.Value<string>("Id"); //位置ID

            //释放组B的设备的位置
            GroupBPositionReleaser.FreePosition(positionId);

            log.Debug("释放完成");
        }

        #endregion
    }
}
