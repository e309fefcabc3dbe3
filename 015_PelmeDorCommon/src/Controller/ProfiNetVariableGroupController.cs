/*
 * Forwards variable group requests to the injected group service as received and returns any
 * result. Groups are read singly by a string parameter, as a list, or by IO type from a JToken.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/ProfiNet/Variable")]
	public class ProfiNetVariableGroupController {
		/// <summary>
		/// Null until assigned from outside; any endpoint called earlier throws
		/// NullReferenceException.
		/// </summary>
		[AppResource("ProfiNetVariableGroupService")]
		public IProfiNetVariableGroupService GroupService;

		[AppUri("AddGroup")]
		public string AddGroup ([AppParameter]JToken param) {
			return GroupService.AddGroup(param);
		}

		[AppUri("DeleteGroup")]
		public void DeleteGroup ([AppParameter]string param) {
			GroupService.DeleteGroup(param);
		}

		[AppUri("GetGroup")]
		public JToken GetGroup ([AppParameter]string param) {
			return GroupService.GetGroup(param);
		}

		[AppUri("GetGroupList")]
		public JArray GetGroupList ([AppParameter]string param) {
			return GroupService.GetGroupList(param);
		}

		[AppUri("GetGroupByIOType")]
		public JToken GetGroupByIOType ([AppParameter]JToken param) {
			return GroupService.GetGroupByIOType(param);
		}
	}
}
