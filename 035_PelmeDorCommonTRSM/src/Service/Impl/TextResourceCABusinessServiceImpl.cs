/*
 * Offers adding a text resource as a business service, handing the JSON parameter unchanged to the
 * service injected as TextResourceCAService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextResourceCABusinessService", Type = typeof(ITextResourceCABusinessService))]
    public class TextResourceCABusinessServiceImpl : ITextResourceCABusinessService {
        [AppResource("TextResourceCAService")]
        public ITextResourceCAService ResourceService;
        public void AddResource(JToken param) {
            ResourceService.AddResource(param);
        }
    }

}
