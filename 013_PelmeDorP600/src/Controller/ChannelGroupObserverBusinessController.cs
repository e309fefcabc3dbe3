/*
 * Forwards UpdateModule and its JSON parameter to the injected group observer business service.
 * The method returns nothing and adds no handling of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Business/Observer/Channel/Group")]
	public class ChannelGroupObserverBusinessController
	{
		[AppResource("ChannelGroupObserverBusinessService")]
		public IChannelGroupObserverBusinessService GroupService;

		[AppUri("UpdateModule")]
		public void UpdateModule([AppParameter]JToken param)
		{
			GroupService.UpdateModule(param);
		}
	}
}
