/*
 * Offers reading a reference's name by key as a business service, passing the JSON parameter
 * unchanged to the service injected as TextReferenceBDService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceBDBusinessService", Type = typeof(ITextReferenceBDBusinessService))]
    public class TextReferenceBDBusinessServiceImpl : ITextReferenceBDBusinessService {
        [AppResource("TextReferenceBDService")]
        public ITextReferenceBDService ReferenceService;
        public string GetNameByKey(JToken param) {
            return ReferenceService.GetNameByKey(param);
        }
    }

}
