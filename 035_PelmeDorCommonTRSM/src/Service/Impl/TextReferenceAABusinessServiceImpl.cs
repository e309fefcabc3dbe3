/*
 * Offers adding a text reference as a business service. The JSON parameter goes unchanged to the
 * service injected under the name TextReferenceAAService, where all checks happen.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceAABusinessService", Type = typeof(ITextReferenceAABusinessService))]
    public class TextReferenceAABusinessServiceImpl : ITextReferenceAABusinessService {
        [AppResource("TextReferenceAAService")]
        public ITextReferenceAAService ReferenceService;
        public void AddReference(JToken param) {
            ReferenceService.AddReference(param);
        }
    }

}
