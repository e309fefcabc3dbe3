/*
 * Finds a free position for a channel group and allocates one, and serves as both the E and the D
 * position helper. GetFreePosition picks its source by which input is present. A PositionId is
 * looked up directly, a PositionName is looked up under the ParentId, and with neither, a free
 * position is requested for the ParentId. A found record counts as free only while its DataId is
 * null or empty, except in the no-input branch, which takes the result as is. AllocPosition does
 * nothing itself and hands the token to the D helper.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道分组管理E位置助手
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupEPositionHelper", Type = typeof(IDataLinkChannelGroupEPositionHelper))]
    public class DataLinkChannelGroupEPositionHelperImpl : IDataLinkChannelGroupEPositionHelper, IDataLinkChannelGroupDPositionHelper
    {
        /// <summary>
        /// 通道分组管理A位置助手
        /// </summary>
        [AppResource("DataLinkChannelGroupAPositionHelper")]
        public IDataLinkChannelGroupAPositionHelper GroupAPositionHelper;

        /// <summary>
        /// 通道分组管理B位置助手
        /// </summary>
        [AppResource("DataLinkChannelGroupBPositionHelper")]
        public IDataLinkChannelGroupBPositionHelper GroupBPositionHelper;

        /// <summary>
        /// 通道分组管理C位置助手
        /// </summary>
        [AppResource("DataLinkChannelGroupCPositionHelper")]
        public IDataLinkChannelGroupCPositionHelper GroupCPositionHelper;

        /// <summary>
        /// 通道分组管理D位置助手
        /// </summary>
        [AppResource("DataLinkChannelGroupDPositionHelper")]
        public IDataLinkChannelGroupDPositionHelper GroupDPositionHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取可用的位置
        /// 参数：
        /// 1. ParentId 父组Id；
        /// 2. PositionId 资源Id；
        /// 3. PositionName 名称（PositionId与PositionName必须二选一）；
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetFreePosition(JToken param)
        {
            log.Debug("获取通道分组的可用的位置...");

            JToken positionJToken = null;
            string parentId = param.Value<string>("ParentId");
            string positionId = param.Value<string>("PositionId");
            string positionName = param.Value<string>("PositionName");
            JToken positionJTokenC = null;
            // PositionId wins over PositionName: if both are given, the name is never read. An
            // empty string counts the same as an absent key.
            if (string.IsNullOrEmpty(positionId))
            {
                if (string.IsNullOrEmpty(positionName))
                {
                    // 调用资源管理模块获取可用的位置
                    log.Debug("调用资源管理模块获取可用的位置");
                    JToken paramA = new JObject();
                    paramA["ParentId"] = parentId;
                    // This result is returned without the DataId check that the other two branches
                    // apply.
                    positionJTokenC = GroupAPositionHelper.GetFreePosition(paramA);
                    if(positionJTokenC != null)
                    {
                        positionJToken = positionJTokenC;
                    }
                }
                else
                {
                    // 根据名称获取资源
                    JToken paramC = new JObject();
                    paramC["ParentId"] = parentId;
                    paramC["Name"] = positionName;
                    positionJTokenC = GroupCPositionHelper.GetPositionByName(paramC);
                    if(positionJTokenC != null)
                    {
                        // 判断资源是否已被占用
                        string dataId = positionJTokenC.Value<string>("DataId");
                        if(string.IsNullOrEmpty(dataId))
                        {
                            positionJToken = positionJTokenC;
                        }
                        else
                        {
                            log.Error("通道分组的位置已被占用");
                        }
                    }
                }
            }
            else
            {
                // The by-id lookup uses a different helper from the by-name lookup but applies the
                // same rule. Example: a record with DataId "g7" yields null, and one with DataId
                // "" yields the record.
                positionJTokenC = GroupBPositionHelper.GetPosition(positionId);
                // 判断资源是否已被占用
                if(positionJTokenC != null)
                {
                    string dataId = positionJTokenC.Value<string>("DataId");
                    if (string.IsNullOrEmpty(dataId))
                    {
                        positionJToken = positionJTokenC;
                    }
                    else
                    {
                        log.Error("通道分组的位置已被占用");
                    }
                }
            }
            log.Debug("获取完成");
            // Null covers every failure: nothing found, position taken, or lookup error. The
            // return value does not tell these apart.
            return positionJToken;
        }

        /// <summary>
        /// 分配通道分组的位置
        /// 参数：
        /// 1. PositionId 资源Id；
        /// 2. DataId 数据组件Id；
        /// </summary>
        /// <param name="param"></param>
        public void AllocPosition(JToken param)
        {
            // Expects PositionId and DataId in the token, which is passed through unchanged.
            GroupDPositionHelper.AllocPosition(param);
        }
    }
}
