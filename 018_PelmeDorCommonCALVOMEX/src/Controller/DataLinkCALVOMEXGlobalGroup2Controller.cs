/*
 * Exposes the global variable group edits under the "/Global2" route. Add, update, delete and
 * clear each pass their JSON parameter unchanged to the injected group service and return nothing.
 * The pre-delete check takes no parameter and returns the service's answer.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller {
   [AppController("/Global2")]
   public class DataLinkCALVOMEXGlobalGroup2Controller {
	/// <summary>
	/// The resource name matches the Name given in the AppService attribute of
	/// DataLinkCALVOMEXGlobalGroup2ServiceImpl, which is what ties this field to that
	/// implementation.
	/// </summary>
	[AppResource("DataLinkCALVOMEXGlobalGroup2Service")]
	public IDataLinkCALVOMEXGlobalGroup2Service GroupService;

	[AppUri("AddGroup")]
	public void AddGroup([AppParameter] JToken param) {
		GroupService.AddGroup(param);
		return;
	}

	[AppUri("UpdateGroup")]
	public void UpdateGroup([AppParameter] JToken param) {
		GroupService.UpdateGroup(param);
		return;
	}

	/// <summary>
	/// In the implementation this check ignores the service-enabled flag and runs on the caller's
	/// thread, unlike the four edit calls.
	/// </summary>
	[AppUri("BeforeDeleteGroupJudge")]
	public bool BeforeDeleteGroupJudge() {
		return GroupService.BeforeDeleteGroupJudge();
	}

	[AppUri("DeleteGroup")]
	public void DeleteGroup([AppParameter] JToken param) {
		GroupService.DeleteGroup(param);
		return;
	}

	[AppUri("ClearGroup")]
	public void ClearGroup([AppParameter] JToken param) {
		GroupService.ClearGroup(param);
		return;
	}
}
}
