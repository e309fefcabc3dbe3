/*
 * Exposes DeleteResourceList under /Business/JSON, handing the parent id string to the injected CB
 * business service, which deletes the file and record of each resource under that parent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller {
	[AppController("/Business/JSON")]
	public class JsonResourceCBBusinessController {
		[AppResource("JsonResourceCBBusinessService")]
		public IJsonResourceCBBusinessService ResourceService;


		[AppUri("DeleteResourceList")]
        public void DeleteResourceList([AppParameter]string param) {
            ResourceService.DeleteResourceList(param);
        }
    }
}
