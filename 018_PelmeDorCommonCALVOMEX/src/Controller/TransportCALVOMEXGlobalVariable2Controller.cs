/*
 * Exposes read-only variable lookups under "/Global2": an id resolved from a JSON parameter, a
 * variable by integer id, and a variable by name. Each call forwards to the transport variable
 * service without changing the parameter or the result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller {
   [AppController("/Global2")]
   public class TransportCALVOMEXGlobalVariable2Controller {
	[AppResource("TransportCALVOMEXGlobalVariable2Service")]
	public ITransportCALVOMEXGlobalVariable2Service VariableService;

	[AppUri("GetVariableId")]
	public int GetVariableId([AppParameter] JToken param) {
		return VariableService.GetVariableId(param);
	}

	/// <summary>
	/// The route parameter arrives as an int here, while GetVariableId takes a JSON token.
	/// </summary>
	[AppUri("GetVariableById")]
	public JToken GetVariableById([AppParameter] int param) {
		return VariableService.GetVariableById(param);
	}

	[AppUri("GetVariableByName")]
	public JToken GetVariableByName([AppParameter] string param) {
		return VariableService.GetVariableByName(param);
	}
}
}
