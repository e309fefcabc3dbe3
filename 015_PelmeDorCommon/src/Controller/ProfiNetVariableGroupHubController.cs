/*
 * Forwards variable group hub requests to the injected hub service unchanged and returns any
 * result. Update, delete and get each come in two forms, plain and ByParentId, and each form calls
 * its own service method; nothing here checks the input.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/ProfiNet/Variable/Group")]
	public class ProfiNetVariableGroupHubController {
		/// <summary>
		/// Null until assigned from outside; endpoints called earlier throw NullReferenceException.
		/// </summary>
		[AppResource("ProfiNetVariableGroupHubService")]
		public IProfiNetVariableGroupHubService HubService;

		[AppUri("AddHub")]
		public string AddHub ([AppParameter]JToken param) {
			return HubService.AddHub(param);
		}

		[AppUri("DeleteHub")]
		public void DeleteHub ([AppParameter]string param) {
			HubService.DeleteHub(param);
		}

		[AppUri("DeleteHubByParentId")]
		public void DeleteHubByParentId ([AppParameter]string param) {
			HubService.DeleteHubByParentId(param);
		}

		[AppUri("UpdateHub")]
		public void UpdateHub ([AppParameter]JToken param) {
			HubService.UpdateHub(param);
		}

		[AppUri("UpdateHubByParentId")]
		public void UpdateHubByParentId ([AppParameter]JToken param) {
			HubService.UpdateHubByParentId(param);
		}

		[AppUri("GetHub")]
		public JToken GetHub ([AppParameter]string param) {
			return HubService.GetHub(param);
		}

		[AppUri("GetHubByParentId")]
		public JToken GetHubByParentId ([AppParameter]string param) {
			return HubService.GetHubByParentId(param);
		}
	}
}
