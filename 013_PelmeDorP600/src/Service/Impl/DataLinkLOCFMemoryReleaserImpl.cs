/*
 * Frees a LOC's memory groups in two storage areas, "I" then "Q", by passing the same ParentId and
 * DataId to the DataLinkLOCEMemoryReleaser service once per area.
 * DataLinkLOCBServiceImpl.DeleteLOC calls it during deletion.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "DataLinkLOCFMemoryReleaser", Type = typeof(IDataLinkLOCFMemoryReleaser))]
    public class DataLinkLOCFMemoryReleaserImpl : IDataLinkLOCFMemoryReleaser
    {

        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// E层内存释放器
        /// </summary>
        [AppResource("DataLinkLOCEMemoryReleaser")]
        public IDataLinkLOCEMemoryReleaser MemoryReleaser;

        public void FreeGroupList(JToken param)
        {
            log.Debug("释放通道控制器的内存分组列表...");
            JToken clonedParam;
            // Cloning keeps StorageArea off the caller's param, and the second clone starts again
            // from the original.
            clonedParam = param.DeepClone();
            clonedParam["StorageArea"] = "I";
            MemoryReleaser.FreeGroup(clonedParam);
            clonedParam = param.DeepClone();
            clonedParam["StorageArea"] = "Q";
            // The second area is released even if the first found nothing, since FreeGroup returns
            // no result.
            MemoryReleaser.FreeGroup(clonedParam);
            log.Debug("释放完成");
        }
    }
}
