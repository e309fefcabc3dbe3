/*
 * Forwards data length reference add, delete and get requests to the injected reference service
 * unchanged; delete and get go through ByParentId calls.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	/// <summary>
	/// Shared with the preset controller; the URI strings under it differ between the two classes.
	/// </summary>
	[AppController("/ProfiNet/Data/Length")]
	public class ProfiNetDataLengthReferenceController {
		[AppResource("ProfiNetDataLengthReferenceService")]
		public IProfiNetDataLengthReferenceService ReferenceService;

		[AppUri("AddReference")]
		public string AddReference ([AppParameter]JToken param) {
			return ReferenceService.AddReference(param);
		}

		[AppUri("DeleteReferenceByParentId")]
		public void DeleteReferenceByParentId ([AppParameter]string param) {
			ReferenceService.DeleteReferenceByParentId(param);
		}

		[AppUri("GetReferenceByParentId")]
		public JToken GetReferenceByParentId ([AppParameter]string param) {
			return ReferenceService.GetReferenceByParentId(param);
		}
	}
}
