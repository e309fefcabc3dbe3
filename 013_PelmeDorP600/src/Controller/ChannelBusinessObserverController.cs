/*
 * Forwards UpdateChannel and its JSON parameter to the injected business observer service. Nothing
 * is returned and no checks are made here, so any validation happens in the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Business/Observer/Channel")]
	public class ChannelBusinessObserverController
	{
		[AppResource("ChannelBusinessObserverService")]
		public IChannelBusinessObserverService ChannelService;

		[AppUri("UpdateChannel")]
		public void UpdateChannel([AppParameter]JToken param)
		{
			ChannelService.UpdateChannel(param);
		}
	}
}
