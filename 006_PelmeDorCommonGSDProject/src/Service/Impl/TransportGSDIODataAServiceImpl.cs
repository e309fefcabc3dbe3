/*
 * Adds input and output lengths to one GSD IO data record. GetData clones the record and makes two
 * reference lookups with the same ParentId and DataId, first with Category Input and then with
 * Output. It writes InputLength and OutputLength on the clone only when the matching lookup
 * returns a token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD读写数据基础业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDIODataAService",
        Type = typeof(ITransportGSDIODataAService))]
    public class TransportGSDIODataAServiceImpl : ITransportGSDIODataAService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 项目的GSD数据长度引用基础业务接口
        /// </summary>
        [AppResource("Project.TransportGSDDataLengthReferenceCService")]
        public ITransportGSDDataLengthReferenceCService DataLengthReferenceService;

        public JToken GetData(JToken param) {
            log.Debug("获取项目的GSD读写数据...");
            // All writes go to the clone, so the caller's token is left unchanged.
            JToken dataJToken = param.DeepClone();
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("Id");
            JToken inputParam = new JObject();
            inputParam["ParentId"] = parentId;
            inputParam["DataId"] = dataId;
            inputParam["Category"] = "Input";
            JToken inputReferenceJToken = DataLengthReferenceService.GetReferenceByDataId(inputParam);
            // A missing input reference leaves InputLength unset rather than 0, while a reference
            // found without Length sets it to 0.
            if (inputReferenceJToken != null) {
                int inputLength = inputReferenceJToken.Value<int>("Length");
                dataJToken["InputLength"] = inputLength;
            }
            JToken outputParam = new JObject();
            outputParam["ParentId"] = parentId;
            outputParam["DataId"] = dataId;
            outputParam["Category"] = "Output";
            JToken outputReferenceJToken = DataLengthReferenceService.GetReferenceByDataId(outputParam);
            // A record with only an input reference comes back with InputLength but no
            // OutputLength.
            if (outputReferenceJToken != null) {
                int outputLength = outputReferenceJToken.Value<int>("Length");
                dataJToken["OutputLength"] = outputLength;
            }
            log.Debug("获取完成");
            return dataJToken;
        }

    }
}
