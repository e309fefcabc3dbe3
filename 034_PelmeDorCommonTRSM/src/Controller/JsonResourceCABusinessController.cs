/*
 * Exposes the AddResource route under /Business/JSON and passes the incoming JSON unchanged to the
 * injected CA business service, which stores the record and the content file.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller {
	[AppController("/Business/JSON")]
	public class JsonResourceCABusinessController {
		[AppResource("JsonResourceCABusinessService")]
		public IJsonResourceCABusinessService ResourceService;


		[AppUri("AddResource")]
        public void AddResource([AppParameter]JToken param) {
            ResourceService.AddResource(param);
        }
    }
}
