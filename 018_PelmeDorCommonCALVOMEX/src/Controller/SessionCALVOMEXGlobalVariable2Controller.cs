/*
 * Serves the user-defined global variable list under "/TRSM" rather than "/Global2". The list
 * comes from the session service, which returns null instead of an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller {
   [AppController("/TRSM")]
   public class SessionCALVOMEXGlobalVariable2Controller {
	[AppResource("SessionCALVOMEXGlobalVariable2Service")]
	public ISessionCALVOMEXGlobalVariable2Service VariableService;

	[AppUri("GetVariableList")]
	public JArray GetVariableList() {
		return VariableService.GetVariableList();
	}
}
}
