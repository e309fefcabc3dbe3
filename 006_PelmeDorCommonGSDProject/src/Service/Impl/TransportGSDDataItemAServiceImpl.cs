/*
 * Builds one GSD data item for display. GetItem clones the incoming item and, using its Id and
 * ParentId, adds a Name from the text service and a DataType and Length from the data-length
 * reference service. Each step is skipped when its lookup returns nothing, and the clone then
 * keeps its original fields.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD数据项基础业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDDataItemAService",
        Type = typeof(ITransportGSDDataItemAService))]
    public class TransportGSDDataItemAServiceImpl : ITransportGSDDataItemAService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 项目的GSD文本业务接口
        /// </summary>
        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        /// <summary>
        /// 项目的GSD数据长度引用基础业务接口
        /// </summary>
        [AppResource("Project.TransportGSDDataLengthReferenceCService")]
        public ITransportGSDDataLengthReferenceCService DataLengthReferenceService;

        public JToken GetItem(JToken param) {
            log.Debug("获取项目的GSD数据项...");
            // Deep-cloning leaves the caller's token unchanged, because all writes go to the copy.
            JToken itemJToken = param.DeepClone();
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("Id");
            JToken textParam = new JObject();
            // The item's own Id is used as the parent under which its name text is looked up.
            textParam["ParentId"] = dataId;
            string name = TextService.GetTextByReference(textParam);
            // A null or empty name leaves any existing Name on the item as it was.
            if (!string.IsNullOrEmpty(name)) {
                itemJToken["Name"] = name;
            }
            JToken referenceParam = new JObject();
            referenceParam["ParentId"] = parentId;
            // This lookup sends no Category, unlike the lookups in the input, output and IO
            // services.
            referenceParam["DataId"] = dataId;
            JToken referenceJToken = DataLengthReferenceService.GetReferenceByDataId(referenceParam);
            if (referenceJToken != null) {
                string dataType = referenceJToken.Value<string>("DataType");
                int length = referenceJToken.Value<int>("Length");
                itemJToken["DataType"] = dataType;
                itemJToken["Length"] = length;
            }
            log.Debug("获取完成");
            return itemJToken;
        }

    }
}
