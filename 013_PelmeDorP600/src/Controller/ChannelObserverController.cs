/*
 * Hands the UpdateChannel JSON parameter to the injected channel observer service and returns
 * nothing. Any checking or storage is done by that service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Observer/Channel")]
	public class ChannelObserverController
	{
		[AppResource("ChannelObserverService")]
		public IChannelObserverService ChannelService;

		[AppUri("UpdateChannel")]
		public void UpdateChannel([AppParameter]JToken param)
		{
			ChannelService.UpdateChannel(param);
		}
	}
}
