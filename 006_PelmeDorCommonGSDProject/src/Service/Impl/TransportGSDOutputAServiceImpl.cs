/*
 * Adds an output length to one GSD output record. GetOutput clones the record and looks up the
 * data-length reference using its ParentId, its Id as DataId, and Category Output.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD输出基础业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDOutputAService",
        Type = typeof(ITransportGSDOutputAService))]
    public class TransportGSDOutputAServiceImpl : ITransportGSDOutputAService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 项目的GSD数据长度引用基础业务接口
        /// </summary>
        [AppResource("Project.TransportGSDDataLengthReferenceCService")]
        public ITransportGSDDataLengthReferenceCService DataLengthReferenceService;

        public JToken GetOutput(JToken param) {
            log.Debug("获取项目的GSD输出...");
            // The clone carries all of the caller's fields, and only Length is added or replaced.
            JToken outputJToken = param.DeepClone();
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("Id");
            JToken referenceParam = new JObject();
            referenceParam["ParentId"] = parentId;
            referenceParam["DataId"] = dataId;
            referenceParam["Category"] = "Output";
            JToken referenceJToken = DataLengthReferenceService.GetReferenceByDataId(referenceParam);
            // Without a reference, Length stays as the clone had it, which may mean absent.
            if (referenceJToken != null) {
                int length = referenceJToken.Value<int>("Length");
                outputJToken["Length"] = length;
            }
            log.Debug("获取完成");
            return outputJToken;
        }
    }
}
