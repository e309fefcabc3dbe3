/*
 * Chooses and assigns a position for a channel controller by routing to the group helpers.
 * GetFreePosition picks one of three lookups: a PositionId goes to the group B helper, a
 * PositionName without an ID goes to the group C helper, and with neither it takes any free
 * position under ParentId from the group A helper. A position found by ID or name is returned only
 * if its DataId is empty; in every other case the result is null. AllocPosition binds the position
 * through the group D helper and then adds the device to the channel-group hub's list. The class
 * also implements IDataLinkLOCDPositionHelper through the same AllocPosition.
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
    /// 通道控制器的位置辅助服务
    /// </summary>
    [AppService(Name = "DataLinkLOCEPositionHelper", Type = typeof(IDataLinkLOCEPositionHelper))]
    public class DataLinkLOCEPositionHelperImpl : IDataLinkLOCEPositionHelper, IDataLinkLOCDPositionHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 引用资源

        /// <summary>
        /// 组A的通道控制器的位置辅助服务
        /// </summary>
        [AppResource("DataLinkLOCAPositionHelper")]
        public IDataLinkLOCAPositionHelper GroupAPositionHelper;

        /// <summary>
        /// 组B的通道控制器的位置辅助服务
        /// </summary>
        [AppResource("DataLinkLOCBPositionHelper")]
        public IDataLinkLOCBPositionHelper GroupBPositionHelper;

        /// <summary>
        /// 组C的通道控制器的位置辅助服务
        /// </summary>
        [AppResource("DataLinkLOCCPositionHelper")]
        public IDataLinkLOCCPositionHelper GroupCPositionHelper;

        /// <summary>
        /// 组D的通道控制器的位置辅助服务
        /// </summary>
        [AppResource("DataLinkLOCDPositionHelper")]
        public IDataLinkLOCDPositionHelper GroupDPositionHelper;

        /// <summary>
        /// 通道分组汇总的位置辅助服务
        /// </summary>
        [AppResource("DataLinkChannelGroupHubBPositionHelper")]
        public IDataLinkChannelGroupHubBPositionHelper ChannelGroupHubPositionHelper;

        #endregion

        #region 获取可用的位置

        /// <summary>
        /// 获取通道控制器的可用的位置
        /// </summary>
        /// <param name="param">父节点</param>
        /// <returns>可用的位置</returns>
        public JToken GetFreePosition(JToken param)
        {
            log.Debug("获取通道控制器的可用的位置...");

            //返回
            JToken positionJToken = null;

            // Only these three keys of param are used. ParentId matters only on the two paths that
            // have no PositionId.
            string parentId = param.Value<string>("ParentId"); //父节点
            string positionId = param.Value<string>("PositionId"); //位置ID
            string positionName = param.Value<string>("PositionName"); //位置名称

            //获取通道控制器的位置
            JToken locPositionJToken = null;

            // PositionId takes precedence, so PositionName is ignored when both are set. For
            // example, PositionId p1 with PositionName n1 calls only the group B helper, with p1.
            if (string.IsNullOrEmpty(positionId))
            {
                if (string.IsNullOrEmpty(positionName))
                {
                    #region 调用资源管理模块获取可用的位置

                    log.Debug("调用资源管理模块获取可用的位置");

                    JToken getFreePositionParam = new JObject();
                    getFreePositionParam["ParentId"] = parentId;
                    // Only ParentId is passed on. A position from this free-position lookup is
                    // returned without the DataId check that the two other paths make.
                    locPositionJToken = GroupAPositionHelper.GetFreePosition(getFreePositionParam);
                    if (locPositionJToken != null)
                    {
                        positionJToken = locPositionJToken;
                    }

                    #endregion
                }
                else
                {
                    #region 调用资源管理模块获取指定名称的位置

                    JToken getPositionParam = new JObject();
                    getPositionParam["ParentId"] = parentId;
                    getPositionParam["Name"] = positionName;
                    // Only ParentId and Name are sent, and the group C helper adds Category LOC to
                    // its own copy.
                    locPositionJToken = GroupCPositionHelper.GetPositionByName(getPositionParam);
                    if (locPositionJToken != null)
                    {
                        string dataId = locPositionJToken.Value<string>("DataId"); //设备ID
                        // An empty or missing DataId means no device holds the position. Otherwise
                        // the position is refused and logged as occupied, and positionJToken stays
                        // null.
                        if (string.IsNullOrEmpty(dataId))
                        {
                            positionJToken = locPositionJToken;
                        }
                        else
                        {
                            log.Error("通道控制器的位置已被占用");
                        }
                    }

                    #endregion
                }
            }
            else
            {
                #region 调用资源管理模块获取指定的位置

                // The bare ID string goes to the group B helper. ParentId and PositionName are not
                // used on this path.
                locPositionJToken = GroupBPositionHelper.GetPosition(positionId);
                if (locPositionJToken != null)
                {
                    string dataId = locPositionJToken.Value<string>("DataId"); //设备ID

                    if (string.IsNullOrEmpty(dataId))
                    {
                        positionJToken = locPositionJToken;
                    }
                    else
                    {
                        log.Error("通道控制器的位置已被占用");
                    }
                }

                #endregion
            }

            log.Debug("获取完成");
            // Null covers a failed lookup, no match and an occupied position alike, so a caller
            // cannot tell these cases apart from the return value.
            return positionJToken;
        }

        #endregion

        #region 分配位置

        /// <summary>
        /// 分配通道控制器的位置
        /// </summary>
        /// <param name="param">位置信息</param>
        public void AllocPosition(JToken param)
        {
            // DataId is read before the group D call so the same device ID can be added to the hub
            // list afterwards.
            string dataId = param.Value<string>("DataId"); //设备ID
            GroupDPositionHelper.AllocPosition(param);
            // This runs after the group D call whatever its outcome, since the group D helper only
            // logs its result and returns nothing.
            ChannelGroupHubPositionHelper.AddPositionList(dataId);
        }

        #endregion
    }
}
