/*
 * Forwards real-time setting requests to the injected setting service. Apart from adding, settings
 * are read and deleted only through ByParentId calls here, and each call passes its string or
 * JToken through unchanged.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller {
	[AppController("/ProfiNet/CPU/Real/Time")]
	public class ProfiNetCPURealTimeSettingController {
		[AppResource("ProfiNetCPURealTimeSettingService")]
		public IProfiNetCPURealTimeSettingService SettingService;

		[AppUri("AddSetting")]
		public string AddSetting ([AppParameter]JToken param) {
			return SettingService.AddSetting(param);
		}

		[AppUri("GetSettingByParentId")]
		public JToken GetSettingByParentId ([AppParameter]string param) {
			return SettingService.GetSettingByParentId(param);
		}

		[AppUri("DeleteSettingByParentId")]
		public void DeleteSettingByParentId ([AppParameter]string param) {
			SettingService.DeleteSettingByParentId(param);
		}
	}
}
