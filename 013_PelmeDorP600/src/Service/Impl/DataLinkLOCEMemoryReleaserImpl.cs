/*
 * Releases the memory of one data id in one storage area, reversing
 * DataLinkLOCDMemoryHelperImpl.AllocGroup: find the pointer by data id, find the group keyed by
 * that pointer, clear the group, then free the pointer. Each step takes its key from the Id of the
 * previous reply.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkLOCEMemoryReleaser", Type = typeof(IDataLinkLOCEMemoryReleaser))]
    public class DataLinkLOCEMemoryReleaserImpl : IDataLinkLOCEMemoryReleaser
    {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// A层内存释放器
        /// </summary>
        [AppResource("DataLinkLOCAMemoryReleaser")]
        public IDataLinkLOCAMemoryReleaser LOCAMemoryReleaser;
        /// <summary>
        /// B层内存释放器
        /// </summary>
        [AppResource("DataLinkLOCBMemoryReleaser")]
        public IDataLinkLOCBMemoryReleaser LOCBMemoryReleaser;
        /// <summary>
        /// C层内存释放器
        /// </summary>
        [AppResource("DataLinkLOCCMemoryReleaser")]
        public IDataLinkLOCCMemoryReleaser LOCCMemoryReleaser;
        /// <summary>
        /// D层内存释放器
        /// </summary>
        [AppResource("DataLinkLOCDMemoryReleaser")]
        public IDataLinkLOCDMemoryReleaser LOCDMemoryReleaser;
        public void FreeGroup(JToken param)
        {
            log.Debug("释放通道控制器的内存分组...");
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("DataId");
            string storageArea = param.Value<string>("StorageArea");
            // The whole param, with ParentId, DataId and StorageArea, goes to the pointer lookup,
            // which adds PointerType on its own copy; a null reply ends the release with nothing
            // freed.
            JToken pointerJToken = LOCAMemoryReleaser.GetPointer(param);
            if (pointerJToken != null)
            {
                string pointerId = pointerJToken.Value<string>("Id");
                JToken param2 = new JObject();
                param2["DataId"] = pointerId;
                param2["StorageArea"] = storageArea;
                // The pointer id is the group key here, as in the allocation path.
                JToken groupJToken = LOCBMemoryReleaser.GetGroup(param2);
                if (groupJToken != null)
                {
                    string groupId = groupJToken.Value<string>("Id");
                    LOCCMemoryReleaser.ClearGroup(groupId);
                }
                // Runs whenever a pointer was found, even if no group was, so the pointer is
                // released either way.
                LOCDMemoryReleaser.FreePointer(pointerId);
            }
            log.Debug("释放完成");
        }
    }
}
