/*
 * Exposes a single "/Global2" endpoint that passes a JSON array to the presentation variable
 * service and returns its refreshed result, or null when the service flag is off.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller {
   [AppController("/Global2")]
   public class PresentationCALVOMEXGlobalVariable2Controller {
	[AppResource("PresentationCALVOMEXGlobalVariable2Service")]
	public IPresentationCALVOMEXGlobalVariable2Service VariableService;

	[AppUri("RefreshVariableList")]
	public JToken RefreshVariableList([AppParameter] JArray param) {
		return VariableService.RefreshVariableList(param);
	}
}
}
