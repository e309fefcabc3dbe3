/*
 * Returns the free position list that the injected position service produces for the given JToken;
 * this controller adds no logic and passes the parameter unchanged.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/Config/ProfiNet/Sub/Module")]
	public class ProfiNetSubModuleDPositionConfigController {
		[AppResource("ProfiNetSubModuleDPositionConfigService")]
		public IProfiNetSubModuleDPositionConfigService PositionService;

		[AppUri("GetFreePositionList")]
		public JArray GetFreePositionList ([AppParameter]JToken param) {
			return PositionService.GetFreePositionList(param);
		}
	}
}
