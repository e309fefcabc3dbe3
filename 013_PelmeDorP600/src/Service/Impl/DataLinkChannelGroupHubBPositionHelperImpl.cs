/*
 * Builds the full set of channel-group positions for one parent by calling the position helper
 * that registers under "DataLinkChannelGroupHubAPositionHelper" sixteen times. AddPositionList
 * creates a fresh token for each order number, with the parent id and the loop index, and hands it
 * to AddPosition. That helper names each position after its order number. PositionHelper is an
 * [AppResource] field used without a null check, so it must be set before the call.
 */
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P600.Service;
using PelmeDor.P600.Service.Impl;

namespace PelmeDor.P600.Service.Impl {
    /// <summary>
    /// 位置帮助器
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupHubBPositionHelper", Type = typeof(IDataLinkChannelGroupHubBPositionHelper))]
    public class DataLinkChannelGroupHubBPositionHelperImpl : IDataLinkChannelGroupHubBPositionHelper {
        /// <summary>
        /// 定义日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 注册A位置帮助器
        /// </summary>
        [AppResource("DataLinkChannelGroupHubAPositionHelper")]
        public IDataLinkChannelGroupHubAPositionHelper PositionHelper;
        /// <summary>
        /// 添加位置列表,称重：变送器0，通道组0-15
        /// </summary>
        /// <param name="param">位置父资源标识</param>
        public void AddPositionList(string param) {
            log.Debug("添加通道分组的位置列表...");
            // The loop always runs i = 0 through 15, because AddPosition returns nothing and a
            // failed add cannot stop it. A parent "P" ends up with positions named "0" to "15".
            for (int i = 0; i < 16; i++) {
                // A new JObject is built on each pass, so no token is shared between the calls.
                JToken NewParam = new JObject();
                NewParam["ParentId"] = param;
                NewParam["OrderNumber"] = i;
                PositionHelper.AddPosition(NewParam);
            }
            log.Debug("添加完成");
        }
    }
}
