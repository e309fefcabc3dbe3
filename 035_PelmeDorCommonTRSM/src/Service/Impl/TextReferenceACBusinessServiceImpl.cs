/*
 * Offers deleting a list of text references as a business service, passing the string parameter
 * unchanged to the service injected as TextReferenceACService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceACBusinessService", Type = typeof(ITextReferenceACBusinessService))]
    public class TextReferenceACBusinessServiceImpl : ITextReferenceACBusinessService {
        [AppResource("TextReferenceACService")]
        public ITextReferenceACService ReferenceService;
        public void DeleteReferenceList(string param) {
            ReferenceService.DeleteReferenceList(param);
        }
    }

}
