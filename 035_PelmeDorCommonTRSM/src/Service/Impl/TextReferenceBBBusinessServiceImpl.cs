/*
 * Offers the add-or-rename-by-key operation as a business service, passing the JSON parameter
 * unchanged to the service injected as TextReferenceBBService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceBBBusinessService", Type = typeof(ITextReferenceBBBusinessService))]
    public class TextReferenceBBBusinessServiceImpl : ITextReferenceBBBusinessService {
        [AppResource("TextReferenceBBService")]
        public ITextReferenceBBService ReferenceService;
        public void UpdateReferenceByKey(JToken param) {
            ReferenceService.UpdateReferenceByKey(param);
        }
    }

}
