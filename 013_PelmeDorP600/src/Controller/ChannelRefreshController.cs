/*
 * Forwards UpdateChannel to the injected channel refresh service. It shares the /Refresh/Channel
 * controller path with ChannelGroupRefreshController, whose method is UpdateGroup.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Refresh/Channel")]
	public class ChannelRefreshController
	{
		[AppResource("ChannelRefreshService")]
		public IChannelRefreshService ChannelService;

		[AppUri("UpdateChannel")]
		public void UpdateChannel([AppParameter]JToken param)
		{
			ChannelService.UpdateChannel(param);
		}
	}
}
