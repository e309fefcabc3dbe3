/*
 * Exposes GetResourceByParentId under /Business/Binary. It passes the parent id to the CC business
 * service and returns that service's JToken result as is: the resource bytes as a number array, or
 * null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller {
    [AppController("/Business/Binary")]
    public class BinaryResourceCCBusinessController {
        [AppResource("BinaryResourceCCBusinessService")]
        public IBinaryResourceCCBusinessService ResourceService;

        [AppUri("GetResourceByParentId")]
        public JToken GetResourceByParentId([AppParameter] string param) {
            return ResourceService.GetResourceByParentId(param);
        }
    }
}
