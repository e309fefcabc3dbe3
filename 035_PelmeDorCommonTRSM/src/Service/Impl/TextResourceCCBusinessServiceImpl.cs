/*
 * Offers reading a text resource's data by parent id as a business service, passing the id
 * unchanged to the service injected as TextResourceCCService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextResourceCCBusinessService", Type = typeof(ITextResourceCCBusinessService))]
    public class TextResourceCCBusinessServiceImpl : ITextResourceCCBusinessService {
        [AppResource("TextResourceCCService")]
        public ITextResourceCCService ResourceService;
        public string GetResourceByParentId(string param) {
            return ResourceService.GetResourceByParentId(param);
        }
    }

}
