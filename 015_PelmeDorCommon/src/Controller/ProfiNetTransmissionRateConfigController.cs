/*
 * Exposes transmission rate lookups from the injected rate service: the full list for a string
 * parameter, or a single entry for a JToken. The URI strings are shorter than the method names
 * they call.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Config/ProfiNet/Transmission")]
	public class ProfiNetTransmissionRateConfigController {
		[AppResource("ProfiNetTransmissionRateConfigService")]
		public IProfiNetTransmissionRateConfigService RateService;

		[AppUri("GetRateList")]
		public JArray GetTransmissionRateList ([AppParameter]string param) {
			return RateService.GetTransmissionRateList(param);
		}

		[AppUri("GetRateByValue")]
		public JToken GetTransmissionRateByValue ([AppParameter]JToken param) {
			return RateService.GetTransmissionRateByValue(param);
		}
	}
}
