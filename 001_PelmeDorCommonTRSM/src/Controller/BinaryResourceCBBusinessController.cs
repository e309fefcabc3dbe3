/*
 * Exposes DeleteResourceList under /Business/Binary. The parent id string goes unchanged to the
 * service registered as BinaryResourceCBBusinessService, which removes every resource listed under
 * that parent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller {
    [AppController("/Business/Binary")]
    public class BinaryResourceCBBusinessController {
        [AppResource("BinaryResourceCBBusinessService")]
        public IBinaryResourceCBBusinessService ResourceService;

        [AppUri("DeleteResourceList")]
        public void DeleteResourceList([AppParameter] string param) {
            ResourceService.DeleteResourceList(param);
        }
    }
}
