/*
 * Adds an input length to one GSD input record. GetInput clones the record and looks up the
 * data-length reference using its ParentId, its Id as DataId, and Category Input.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD输入基础业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDInputAService",
        Type = typeof(ITransportGSDInputAService))]
    public class TransportGSDInputAServiceImpl : ITransportGSDInputAService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 项目的GSD数据长度引用基础业务接口
        /// </summary>
        [AppResource("Project.TransportGSDDataLengthReferenceCService")]
        public ITransportGSDDataLengthReferenceCService DataLengthReferenceService;

        public JToken GetInput(JToken param) {
            log.Debug("获取项目的GSD输入...");
            // The clone carries all of the caller's fields, and only Length is added or replaced.
            JToken inputJToken = param.DeepClone();
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("Id");
            JToken referenceParam = new JObject();
            referenceParam["ParentId"] = parentId;
            referenceParam["DataId"] = dataId;
            referenceParam["Category"] = "Input";
            JToken referenceJToken = DataLengthReferenceService.GetReferenceByDataId(referenceParam);
            // Without a reference, Length stays as the clone had it, which may mean absent.
            if (referenceJToken != null) {
                int length = referenceJToken.Value<int>("Length");
                inputJToken["Length"] = length;
            }
            log.Debug("获取完成");
            return inputJToken;
        }
    }
}
