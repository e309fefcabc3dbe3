/*
 * Offers deleting a list of text resources as a business service, passing the string parameter
 * unchanged to the service injected as TextResourceCBService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextResourceCBBusinessService", Type = typeof(ITextResourceCBBusinessService))]
    public class TextResourceCBBusinessServiceImpl : ITextResourceCBBusinessService {
        [AppResource("TextResourceCBService")]
        public ITextResourceCBService ResourceService;
        public void DeleteResourceList(string param) {
            ResourceService.DeleteResourceList(param);
        }
    }

}
