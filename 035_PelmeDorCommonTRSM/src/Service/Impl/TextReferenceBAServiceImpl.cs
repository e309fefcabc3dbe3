/*
 * Sets the name of the text reference belonging to a parent, creating the reference when none
 * exists yet. After checking ParentId and Name, it asks the AD service for the parent's reference.
 * A null answer routes to the AA service's add, and anything else to the AB service's rename by
 * the found Id. The three services are injected by name and each makes its own request and logs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceBAService", Type = typeof(ITextReferenceBAService))]
    public class TextReferenceBAServiceImpl : ITextReferenceBAService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("TextReferenceAAService")]
        public ITextReferenceAAService ReferenceAService;

        [AppResource("TextReferenceABService")]
        public ITextReferenceABService ReferenceBService;

        [AppResource("TextReferenceADService")]
        public ITextReferenceADService ReferenceDService;

        public void UpdateReferenceByParentId(JToken param) {
            log.Debug("根据父项修改文本引用...");
            do {
                if (param == null) {
                    break;
                }
                var parentId = param.Value<string>("ParentId");
                if (string.IsNullOrEmpty(parentId)) {
                    break;
                }
                var name = param.Value<string>("Name");
                if (string.IsNullOrEmpty(name)) {
                    break;
                }
                var referenceJToken = ReferenceDService.GetReferenceByParentId(parentId);
                // Null also results from a failed lookup, so a request error leads to an add
                // attempt. Example: ParentId p1 with no reference sends {ParentId: p1, Name: n} to
                // add, while an existing reference with Id r7 sends {ReferenceId: r7, Name: n} to
                // rename.
                if (referenceJToken == null) {
                    JToken condition = new JObject();
                    condition["ParentId"] = parentId;
                    condition["Name"] = name;
                    ReferenceAService.AddReference(condition);
                } else {
                    var referenceId = referenceJToken.Value<string>("Id");
                    JToken condition = new JObject();
                    condition["ReferenceId"] = referenceId;
                    condition["Name"] = name;
                    ReferenceBService.UpdateReference(condition);
                }
            } while (false);
            log.Debug("修改完成");
        }

    }

}
