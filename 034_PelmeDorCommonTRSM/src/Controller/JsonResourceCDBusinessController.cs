/*
 * Exposes GetResourceByKey under /Business/JSON; a JSON object with ParentId and Category goes to
 * the CD business service, whose file content result is returned unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller {
	[AppController("/Business/JSON")]
	public class JsonResourceCDBusinessController {
		[AppResource("JsonResourceCDBusinessService")]
		public IJsonResourceCDBusinessService ResourceService;


		[AppUri("GetResourceByKey")]
        public JToken GetResourceByKey([AppParameter]JToken param) {
            return ResourceService.GetResourceByKey(param);
        }
    }
}
