/*
 * Exposes variable add, update and delete under "/Global2", forwarding each JSON parameter to the
 * injected variable service. Add and update pass back the integer variable id that the service
 * returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller {
   [AppController("/Global2")]
   public class DataLinkCALVOMEXGlobalVariable2Controller {
	[AppResource("DataLinkCALVOMEXGlobalVariable2Service")]
	public IDataLinkCALVOMEXGlobalVariable2Service VariableService;

	/// <summary>
	/// With the service flag off, the implementation only looks up an existing id from the
	/// parameter and adds nothing.
	/// </summary>
	[AppUri("AddVariable")]
	public int AddVariable([AppParameter] JToken param) {
		return VariableService.AddVariable(param);
	}

	[AppUri("UpdateVariable")]
	public int UpdateVariable([AppParameter] JToken param) {
		return VariableService.UpdateVariable(param);
	}

	[AppUri("DeleteVariable")]
	public void DeleteVariable([AppParameter] JToken param) {
		VariableService.DeleteVariable(param);
		return;
	}
}
}
