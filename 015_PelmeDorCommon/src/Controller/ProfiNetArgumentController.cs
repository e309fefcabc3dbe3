/*
 * Forwards argument requests to the injected argument service, passing each AppParameter value
 * unchanged and returning the service's result; validation and failures are left to the service.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	/// <summary>
	/// Shared with the CPU and variable controllers; the URI strings under it differ across all
	/// three classes.
	/// </summary>
	[AppController("/ProfiNet")]
	public class ProfiNetArgumentController {
		[AppResource("ProfiNetArgumentService")]
		public IProfiNetArgumentService ArgumentService;

		[AppUri("AddArgument")]
		public string AddArgument ([AppParameter]JToken param) {
			return ArgumentService.AddArgument(param);
		}

		/// <summary>
		/// Adds an Argument segment to the URI, unlike the other URIs in this class.
		/// </summary>
		[AppUri("Argument/UpdateValue")]
		public void UpdateValue ([AppParameter]JToken param) {
			ArgumentService.UpdateValue(param);
		}

		[AppUri("DeleteArgumentList")]
		public void DeleteArgumentList ([AppParameter]string param) {
			ArgumentService.DeleteArgumentList(param);
		}

		[AppUri("GetArgumentByTGSDId")]
		public JToken GetArgumentByTGSDId ([AppParameter]JToken param) {
			return ArgumentService.GetArgumentByTGSDId(param);
		}

		[AppUri("GetArgumentList")]
		public JArray GetArgumentList ([AppParameter]string param) {
			return ArgumentService.GetArgumentList(param);
		}
	}
}
