/*
 * Forwards data length preset requests to the injected preset service, passing each AppParameter
 * value unchanged and returning any result. Presets can be fetched or deleted either directly or
 * ByParentId, and input and output counts are updated through separate URIs and service methods.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/ProfiNet/Data/Length")]
	public class ProfiNetDataLengthPresetController {
		[AppResource("ProfiNetDataLengthPresetService")]
		public IProfiNetDataLengthPresetService PresetService;

		[AppUri("AddPreset")]
		public string AddPreset ([AppParameter]JToken param) {
			return PresetService.AddPreset(param);
		}

		/// <summary>
		/// The Input and Output URIs share the UpdateCount suffix; the segment before it selects
		/// which service method runs.
		/// </summary>
		[AppUri("Input/UpdateCount")]
		public void UpdateInputLengthCount ([AppParameter]JToken param) {
			PresetService.UpdateInputLengthCount(param);
		}

		[AppUri("Output/UpdateCount")]
		public void UpdateOutputLengthCount ([AppParameter]JToken param) {
			PresetService.UpdateOutputLengthCount(param);
		}

		[AppUri("DeletePreset")]
		public void DeletePreset ([AppParameter]string param) {
			PresetService.DeletePreset(param);
		}

		[AppUri("DeletePresetByParentId")]
		public void DeletePresetByParentId ([AppParameter]string param) {
			PresetService.DeletePresetByParentId(param);
		}

		[AppUri("GetPreset")]
		public JToken GetPreset ([AppParameter]string param) {
			return PresetService.GetPreset(param);
		}

		[AppUri("GetPresetByParentId")]
		public JToken GetPresetByParentId ([AppParameter]string param) {
			return PresetService.GetPresetByParentId(param);
		}
	}
}
