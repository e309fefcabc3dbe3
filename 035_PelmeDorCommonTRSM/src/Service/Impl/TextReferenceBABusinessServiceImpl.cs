/*
 * Offers the add-or-rename-by-parent operation as a business service, handing the JSON parameter
 * unchanged to the service injected as TextReferenceBAService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceBABusinessService", Type = typeof(ITextReferenceBABusinessService))]
    public class TextReferenceBABusinessServiceImpl : ITextReferenceBABusinessService {
        [AppResource("TextReferenceBAService")]
        public ITextReferenceBAService ReferenceService;
        public void UpdateReferenceByParentId(JToken param) {
            ReferenceService.UpdateReferenceByParentId(param);
        }
    }

}
