/*
 * Forwards UpdateChannelList to the injected transport channel B business service. Unlike most
 * controllers here, its parameter is typed as a JSON array rather than a token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Business/Channel")]
	public class TransportChannelBBusinessController
	{
		[AppResource("TransportChannelBBusinessService")]
		public ITransportChannelBBusinessService ChannelService;

		[AppUri("UpdateChannelList")]
		public void UpdateChannelList([AppParameter]JArray param)
		{
			ChannelService.UpdateChannelList(param);
		}
	}
}
