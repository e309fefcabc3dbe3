/*
 * Forwards argument group add, delete and list requests to the injected group service unchanged
 * and returns its result; nothing is checked here.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/ProfiNet/Argument")]
	public class ProfiNetArgumentGroupController {
		/// <summary>
		/// Null until assigned from outside; calls made before that throw NullReferenceException.
		/// </summary>
		[AppResource("ProfiNetArgumentGroupService")]
		public IProfiNetArgumentGroupService GroupService;

		[AppUri("AddGroup")]
		public string AddGroup ([AppParameter]JToken param) {
			return GroupService.AddGroup(param);
		}

		[AppUri("DeleteGroup")]
		public void DeleteGroup ([AppParameter]string param) {
			GroupService.DeleteGroup(param);
		}

		[AppUri("GetGroupList")]
		public JArray GetGroupList ([AppParameter]string param) {
			return GroupService.GetGroupList(param);
		}
	}
}
