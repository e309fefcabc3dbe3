/*
 * Exposes GetResourceByKey under /Business/Binary. It passes a JToken holding ParentId and
 * Category to the CD business service and returns that service's JToken result unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller {
    [AppController("/Business/Binary")]
    public class BinaryResourceCDBusinessController {
        [AppResource("BinaryResourceCDBusinessService")]
        public IBinaryResourceCDBusinessService ResourceService;

        [AppUri("GetResourceByKey")]
        public JToken GetResourceByKey([AppParameter] JToken param) {
            return ResourceService.GetResourceByKey(param);
        }
    }
}
