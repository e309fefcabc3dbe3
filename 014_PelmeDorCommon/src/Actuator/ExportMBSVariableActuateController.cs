/*
 * Routes ExportVariableList under /Actuator/MBS to the injected ExportMBSVariableActuator service,
 * forwarding the JSON parameter as received and returning nothing to the caller.
 */
namespace PelmeDor.Common.Actuator {
	using Newtonsoft.Json.Linq;
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class ExportMBSVariableActuateController {
		[AppResource ("ExportMBSVariableActuator")]
		public IExportMBSVariableActuator VariableService;
		[AppUri ("ExportVariableList")]
		public void ExportVariableList ([AppParameter] JToken param) {
			VariableService.ExportVariableList (param);
		}
	}
}
