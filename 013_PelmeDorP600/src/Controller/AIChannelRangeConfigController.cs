/*
 * Passes the GetRange request's JSON parameter unchanged to the injected range service and returns
 * whatever token that service gives back, with no checks here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Config/Channel/AI")]
	public class AIChannelRangeConfigController
	{
		[AppResource("AIChannelRangeConfigService")]
		public IAIChannelRangeConfigService RangeService;

		[AppUri("GetRange")]
		public JToken GetRange([AppParameter]JToken param)
		{
			return RangeService.GetRange(param);
		}
	}
}
