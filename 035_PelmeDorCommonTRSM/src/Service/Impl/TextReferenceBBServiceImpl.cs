/*
 * Sets the name of the text reference identified by a ParentId and an optional Category, adding
 * the reference when the lookup finds none. It checks the input and asks the AE service for a
 * match on those two fields. It then calls either the AA service's add with ParentId, Category and
 * Name, or the AB service's rename with the found Id and Name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceBBService", Type = typeof(ITextReferenceBBService))]
    public class TextReferenceBBServiceImpl : ITextReferenceBBService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("TextReferenceAAService")]
        public ITextReferenceAAService ReferenceAService;

        [AppResource("TextReferenceABService")]
        public ITextReferenceABService ReferenceBService;

        [AppResource("TextReferenceAEService")]
        public ITextReferenceAEService ReferenceEService;

        public void UpdateReferenceByKey(JToken param) {
            log.Debug("根据参数修改文本引用...");
            do {
                if (param == null) {
                    break;
                }
                var parentId = param.Value<string>("ParentId");
                if (string.IsNullOrEmpty(parentId)) {
                    break;
                }
                var category = param.Value<string>("Category");
                var name = param.Value<string>("Name");
                if (string.IsNullOrEmpty(name)) {
                    break;
                }
                // A fresh object is built so that only the key fields go to the lookup, leaving
                // Name out.
                JToken condition = new JObject();
                condition["ParentId"] = parentId;
                condition["Category"] = category;
                var referenceJToken = ReferenceEService.GetReferenceByKey(condition);
                // A null result, whether nothing matched or the request failed, leads to an add.
                // Example: ParentId p1, Category c and Name n with no match sends all three to
                // add, while a match with Id r3 sends ReferenceId r3 and Name n to rename.
                if (referenceJToken == null) {
                    JToken referenceParam = new JObject();
                    referenceParam["ParentId"] = parentId;
                    referenceParam["Category"] = category;
                    referenceParam["Name"] = name;
                    ReferenceAService.AddReference(referenceParam);
                } else {
                    var referenceId = referenceJToken.Value<string>("Id");
                    JToken referenceParam = new JObject();
                    referenceParam["ReferenceId"] = referenceId;
                    referenceParam["Name"] = name;
                    ReferenceBService.UpdateReference(referenceParam);
                }
            } while (false);
            log.Debug("修改完成");
        }

    }

}
