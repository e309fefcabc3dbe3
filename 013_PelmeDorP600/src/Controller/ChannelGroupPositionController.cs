/*
 * Forwards GetPositionList, with its string parameter, to the injected group position service and
 * returns that service's array unchanged, adding no logic.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Config/Channel/Group")]
	public class ChannelGroupPositionController
	{
		[AppResource("ChannelGroupPositionService")]
		public IChannelGroupPositionService ModuleService;

		[AppUri("GetPositionList")]
		public JArray GetPositionList([AppParameter]string param)
		{
			return ModuleService.GetPositionList(param);
		}
	}
}
