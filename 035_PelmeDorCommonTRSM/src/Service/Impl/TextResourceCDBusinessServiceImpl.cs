/*
 * Offers reading a text resource's data by key as a business service, passing the JSON parameter
 * unchanged to the service injected as TextResourceCDService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextResourceCDBusinessService", Type = typeof(ITextResourceCDBusinessService))]
    public class TextResourceCDBusinessServiceImpl : ITextResourceCDBusinessService {
        [AppResource("TextResourceCDService")]
        public ITextResourceCDService ResourceService;
        public string GetResourceByKey(JToken param) {
            return ResourceService.GetResourceByKey(param);
        }
    }

}
