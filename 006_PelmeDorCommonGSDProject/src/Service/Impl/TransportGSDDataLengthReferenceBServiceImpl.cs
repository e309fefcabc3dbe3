/*
 * Computes a total data length by summing the Length field of every reference that the reference
 * service returns for param.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD数据长度引用业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDDataLengthReferenceBService",
        Type = typeof(ITransportGSDDataLengthReferenceBService))]
    public class TransportGSDDataLengthReferenceBServiceImpl : ITransportGSDDataLengthReferenceBService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 项目的GSD数据长度引用基础业务接口
        /// </summary>
        [AppResource("Project.TransportGSDDataLengthReferenceAService")]
        public ITransportGSDDataLengthReferenceAService ReferenceService;

        public int GetLengthByCategory(JToken param) {
            log.Debug("获取项目的GSD数据长度...");
            // The total starts at 0, which is also the result when the lookup returns null.
            int length = 0;
            JArray referenceJArray = ReferenceService.GetReferenceListByCategory(param);
            if (referenceJArray != null && referenceJArray.Count > 0) {
                foreach (JToken referenceJToken in referenceJArray) {
                    // An entry without Length counts as 0; for example, lengths 2, 4 and 1 give 7.
                    int currentLength = referenceJToken.Value<int>("Length");
                    length = length + currentLength;
                }
            }
            log.Debug("获取完成");
            return length;
        }

    }
}
