/*
 * Forwards UpdateVariable and its JSON parameter to the injected channel status observer service,
 * returning nothing and doing no work of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Observer/Channel/Status")]
	public class ChannelStatusObserverController
	{
		[AppResource("ChannelStatusObserverService")]
		public IChannelStatusObserverService VariableService;

		[AppUri("UpdateVariable")]
		public void UpdateVariable([AppParameter]JToken param)
		{
			VariableService.UpdateVariable(param);
		}
	}
}
