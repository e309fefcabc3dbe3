/*
 * Exposes the database-side resource routes under /JSON, each passing its parameter to the
 * injected JsonResourceService and returning its result. These routes are the targets of the paths
 * that the BA, BB, BC, BD and BE services send, such as /JSON/AddResource. A route name changed
 * here must also change in those services.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller {
	[AppController("/JSON")]
	public class JsonResourceController {
		[AppResource("JsonResourceService")]
		public IJsonResourceService ResourceService;


		/// <summary>
		/// Returns the generated GUID string, which the caller then uses as the name of the content
		/// file.
		/// </summary>
		[AppUri("AddResource")]
        public string AddResource([AppParameter]JToken param) {
            return ResourceService.AddResource(param);
        }
		[AppUri("DeleteResource")]
        public void DeleteResource([AppParameter]string param) {
            ResourceService.DeleteResource(param);
        }
		[AppUri("GetResourceList")]
        public JArray GetResourceList([AppParameter]string param) {
            return ResourceService.GetResourceList(param);
        }
		[AppUri("GetResourceByParentId")]
        public JToken GetResourceByParentId([AppParameter]string param) {
            return ResourceService.GetResourceByParentId(param);
        }
		[AppUri("GetResourceByKey")]
        public JToken GetResourceByKey([AppParameter]JToken param) {
            return ResourceService.GetResourceByKey(param);
        }
	}
}
