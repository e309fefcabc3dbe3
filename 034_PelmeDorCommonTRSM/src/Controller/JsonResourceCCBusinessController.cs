/*
 * Exposes GetResourceByParentId under /Business/JSON; the parent id goes to the CC business
 * service, and the stored JSON content it returns, or null, is passed back as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller {
	[AppController("/Business/JSON")]
	public class JsonResourceCCBusinessController {
		[AppResource("JsonResourceCCBusinessService")]
		public IJsonResourceCCBusinessService ResourceService;


		[AppUri("GetResourceByParentId")]
        public JToken GetResourceByParentId([AppParameter]string param) {
            return ResourceService.GetResourceByParentId(param);
        }
    }
}
