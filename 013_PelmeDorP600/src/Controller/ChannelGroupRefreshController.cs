/*
 * Forwards UpdateGroup to the injected group refresh service. It has the same /Refresh/Channel
 * controller path as ChannelRefreshController, which exposes UpdateChannel instead.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Refresh/Channel")]
	public class ChannelGroupRefreshController
	{
		[AppResource("ChannelGroupRefreshService")]
		public IChannelGroupRefreshService GroupService;

		[AppUri("UpdateGroup")]
		public void UpdateGroup([AppParameter]JToken param)
		{
			GroupService.UpdateGroup(param);
		}
	}
}
