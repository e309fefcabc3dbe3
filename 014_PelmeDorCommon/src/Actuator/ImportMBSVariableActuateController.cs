/*
 * Routes ImportVariableList under /Actuator/MBS to the injected ImportMBSVariableActuator service
 * and returns that service's JArray result to the caller unchanged.
 */
namespace PelmeDor.Common.Actuator {
	using Newtonsoft.Json.Linq;
	using Mimevan.Tools.App.Local;
	using Mimevan.Tools.CSS.Local;

	[AppController ("/Actuator/MBS")]
	public class ImportMBSVariableActuateController {
		[AppResource ("ImportMBSVariableActuator")]
		public IImportMBSVariableActuator VariableService;

		[AppUri ("ImportVariableList")]
		public JArray ImportVariableList ([AppParameter] JToken param) {
			return VariableService.ImportVariableList (param);
		}
	}
}
