/*
 * Builds a display copy of a project GSD bit data item. GetItem deep-clones the input and replaces
 * Name with the text referenced by the item id, when such text exists. It also copies DataType and
 * Length from the data length reference found by the item's parent id and its own id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDBitDataAService", Type = typeof(ITransportGSDBitDataAService))]
    public class TransportGSDBitDataAServiceImpl : ITransportGSDBitDataAService
    {
        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;
        [AppResource("Project.TransportGSDDataLengthReferenceCService")]
        public ITransportGSDDataLengthReferenceCService DataLengthReferenceService;

        public JToken GetItem(JToken param)
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Debug("获取项目的GSD位数据...");
            // Working on a deep clone leaves the caller's token untouched. For input {Id: a,
            // ParentId: p, Name: old} and referenced text Bit0, the result has Name Bit0 while the
            // input keeps old.
            JToken itemJToken = param.DeepClone();
            var parentId = param.Value<string>("ParentId");
            var itemId = param.Value<string>("Id");
            #region 获取文本
            JToken textIdJToken = new JObject();
            textIdJToken["ParentId"] = itemId;
            var text = TextService.GetTextByReference(textIdJToken);
            if (!string.IsNullOrEmpty(text))
            {
                itemJToken["Name"] = text;
            }
            #endregion
            #region 获取数据长度引用
            JToken dataLengthReferenceParam = new JObject();
            dataLengthReferenceParam["ParentId"] = parentId;
            dataLengthReferenceParam["DataId"] = itemId;
            JToken dataLengthReferenceJToken = DataLengthReferenceService.GetReferenceByDataId(dataLengthReferenceParam);
            // Without a reference, the clone keeps whatever DataType and Length the input already
            // had.
            if (dataLengthReferenceJToken != null)
            {
                var dataType = dataLengthReferenceJToken.Value<string>("DataType");
                var length = dataLengthReferenceJToken.Value<int>("Length");
                itemJToken["DataType"] = dataType;
                itemJToken["Length"] = length;
            }
            #endregion
            logger.Debug("获取完成");
            return itemJToken;
        }
    }
}
