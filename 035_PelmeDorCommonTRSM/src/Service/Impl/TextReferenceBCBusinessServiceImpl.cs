/*
 * Offers reading a reference's name by parent id as a business service, passing the id unchanged
 * to the service injected as TextReferenceBCService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceBCBusinessService", Type = typeof(ITextReferenceBCBusinessService))]
    public class TextReferenceBCBusinessServiceImpl : ITextReferenceBCBusinessService {
        [AppResource("TextReferenceBCService")]
        public ITextReferenceBCService ReferenceService;
        public string GetNameByParentId(string param) {
            return ReferenceService.GetNameByParentId(param);
        }
    }

}
