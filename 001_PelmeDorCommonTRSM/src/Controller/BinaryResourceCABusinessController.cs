/*
 * Exposes the AddResource URI under the /Business/Binary controller path and passes the JToken
 * parameter unchanged to the CA business service held in ResourceService, which this class does
 * not assign.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller {
    [AppController("/Business/Binary")]
    public class BinaryResourceCABusinessController {
        [AppResource("BinaryResourceCABusinessService")]
        public IBinaryResourceCABusinessService ResourceService;

        [AppUri("AddResource")]
        public void AddResource([AppParameter] JToken param) {
            ResourceService.AddResource(param);
        }
    }
}
