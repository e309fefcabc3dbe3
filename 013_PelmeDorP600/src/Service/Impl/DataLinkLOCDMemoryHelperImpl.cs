/*
 * Allocates memory for one data id in one storage area by chaining two lookups and two writes: a
 * free pointer under ParentId, the group keyed by that pointer, then allocating the pointer for
 * DataId and adding a group list under the found group. Each step takes its key from the Id of the
 * previous reply, so the order cannot change. If either lookup returns null, nothing is written
 * and the method returns without error.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "DataLinkLOCDMemoryHelper", Type = typeof(IDataLinkLOCDMemoryHelper))]
    public class DataLinkLOCDMemoryHelperImpl : IDataLinkLOCDMemoryHelper
    {

        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A层内存助手
        /// </summary>
        [AppResource("DataLinkLOCAMemoryHelper")]
        public IDataLinkLOCAMemoryHelper LOCAMemoryHelper;

        /// <summary>
        /// B层内存助手
        /// </summary>
        [AppResource("DataLinkLOCBMemoryHelper")]
        public IDataLinkLOCBMemoryHelper LOCBMemoryHelper;

        /// <summary>
        /// C层内存助手
        /// </summary>
        [AppResource("DataLinkLOCCMemoryHelper")]
        public IDataLinkLOCCMemoryHelper LOCCMemoryHelper;

        /// <summary>
        /// 通道分组容器C内存助手
        /// </summary>
        [AppResource("DataLinkChannelGroupHubCMemoryHelper")]
        public IDataLinkChannelGroupHubCMemoryHelper ChannelGroupHubMemoryHelper;

        public void AllocGroup(JToken param)
        {
            log.Debug("分配通道控制器内存分组...");
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("DataId");
            // StorageArea is carried into every call so all lookups and writes stay in the same
            // area.
            string storageArea = param.Value<string>("StorageArea");
            JToken param2 = new JObject();
            param2["ParentId"] = parentId;
            param2["StorageArea"] = storageArea;
            // Only ParentId and StorageArea go into the pointer query; DataId is held back until
            // the writes.
            JToken pointerJToken = LOCAMemoryHelper.GetFreePointer(param2);
            if (pointerJToken != null)
            {
                string pointerId = pointerJToken.Value<string>("Id");
                JToken param3 = new JObject();
                param3["DataId"] = pointerId;
                param3["StorageArea"] = storageArea;
                // The pointer id is the key for the group lookup, sent as DataId.
                JToken groupJToken = LOCBMemoryHelper.GetGroup(param3);
                if (groupJToken != null)
                {
                    string groupId = groupJToken.Value<string>("Id");
                    JToken param4 = new JObject();
                    param4["PointerId"] = pointerId;
                    param4["DataId"] = dataId;
                    // The pointer is allocated only after its group is known, so a missing group
                    // leaves the free pointer untouched.
                    LOCCMemoryHelper.AllocPointer(param4);
                    JToken param5 = new JObject();
                    param5["ParentId"] = groupId;
                    param5["DataId"] = dataId;
                    param5["StorageArea"] = storageArea;
                    // The found group's Id becomes ParentId for the new group list, linked to the
                    // caller's DataId.
                    ChannelGroupHubMemoryHelper.AddGroupList(param5);
                }
            }
            log.Debug("分配完成");
        }
    }
}
