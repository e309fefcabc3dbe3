/*
 * Forwards variable requests to the injected variable service, passing each AppParameter value
 * unchanged and returning any result, including the int count.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	/// <summary>
	/// Shared with the argument and CPU controllers; the URI strings differ across all three
	/// classes.
	/// </summary>
	[AppController("/ProfiNet")]
	public class ProfiNetVariableController {
		[AppResource("ProfiNetVariableService")]
		public IProfiNetVariableService VariableService;

		[AppUri("AddVariable")]
		public string AddVariable ([AppParameter]JToken param) {
			return VariableService.AddVariable(param);
		}

		/// <summary>
		/// The attribute string starts with a slash and names UpdateOPC, which is the service
		/// method called, not this method's own name.
		/// </summary>
		[AppUri("/Variable/UpdateOPC")]
		public void UpdateGlobalVariable ([AppParameter]JToken param) {
			VariableService.UpdateOPC(param);
		}

		[AppUri("DeleteVariableList")]
		public void DeleteVariableList ([AppParameter]string param) {
			VariableService.DeleteVariableList(param);
		}

		[AppUri("GetVariable")]
		public JToken GetVariable ([AppParameter]string param) {
			return VariableService.GetVariable(param);
		}

		[AppUri("GetVariableList")]
		public JArray GetVariableList ([AppParameter]string param) {
			return VariableService.GetVariableList(param);
		}

		[AppUri("Variable/GetCount")]
		public int GetCount ([AppParameter]string param) {
			return VariableService.GetCount(param);
		}
	}
}
