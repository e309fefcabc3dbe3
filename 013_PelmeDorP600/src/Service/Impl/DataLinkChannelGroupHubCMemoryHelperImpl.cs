/*
 * Builds a channel group's memory layout in pairs. For each order number it first creates a
 * pointer through the HubA memory helper, then appends a memory group whose DataId is that new
 * pointer's id, through the HubB memory helper. The pointer must come first, because its id links
 * the group to it. Both helpers are [AppResource] fields resolved by name and used without null
 * checks. Pointers hang under DataId, and groups hang under ParentId.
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
    /// 内存帮助器
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupHubCMemoryHelper", Type = typeof(IDataLinkChannelGroupHubCMemoryHelper))]
    public class DataLinkChannelGroupHubCMemoryHelperImpl : IDataLinkChannelGroupHubCMemoryHelper {
        /// <summary>
        /// 定义日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 注册A内存帮助器
        /// </summary>
        [AppResource("DataLinkChannelGroupHubAMemoryHelper")]
        public IDataLinkChannelGroupHubAMemoryHelper HubAMemoryHelper;
        /// <summary>
        /// 注册B内存帮助器
        /// </summary>
        [AppResource("DataLinkChannelGroupHubBMemoryHelper")]
        public IDataLinkChannelGroupHubBMemoryHelper HubBMemoryHelper;
        /// <summary>
        /// 添加内存分组列表
        /// </summary>
        /// <param name="param">参数，包括：ParentId、StorageArea、DataId</param>
        public void AddGroupList(JToken param) {
            log.Debug("添加通道分组的内存分组列表...");
            // All three values are read once, before the loop, and reused on every pass.
            string ParentId = param.Value<string>("ParentId");
            string DataId = param.Value<string>("DataId");
            string StorageArea = param.Value<string>("StorageArea");
            // The loop runs OrderNumber 0 through 14, so at most 15 pointer and group pairs are
            // created.
            for (int OrderNumber = 0; OrderNumber < 15; OrderNumber++) {
                JToken PointerParam = new JObject();
                // The pointer's parent is the caller's DataId, not ParentId; ParentId is used only
                // for the group below.
                PointerParam["ParentId"] = DataId;
                PointerParam["StorageArea"] = StorageArea;
                PointerParam["OrderNumber"] = OrderNumber;
                string PointerId = HubAMemoryHelper.AddPointer(PointerParam);
                // If AddPointer returns null or empty, the loop stops. For example, a failure at
                // OrderNumber 4 leaves the pairs for 0 to 3 in place and adds no more.
                if (string.IsNullOrEmpty(PointerId)) { break; }
                JToken GroupParam = new JObject();
                GroupParam["ParentId"] = ParentId;
                // The new pointer's id becomes the group's DataId, which is what ties each group
                // to its pointer.
                GroupParam["DataId"] = PointerId;
                GroupParam["StorageArea"] = StorageArea;
                // AddGroup's returned id is not checked, so a failed group does not stop the loop.
                HubBMemoryHelper.AddGroup(GroupParam);
            }
            log.Debug("添加完成");
        }
    }
}
