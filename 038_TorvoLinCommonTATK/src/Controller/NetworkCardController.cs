/*
 * Exposes the network card service over the app's URI routing under /TATK/NetworkCard: each
 * handler passes its argument unchanged to the injected NetworkCardService and returns that
 * service's result as is, nulls included.
 */
using Mimevan.Tools.Bus.Local;

using Mimevan.Tools.CSS.Local;

using Mimevan.Tools.App.Local;

using Newtonsoft.Json.Linq;

using TorvoLin.Common.TATK;

namespace TorvoLin.Common.TATK.Controller
{
	[AppController("/TATK/NetworkCard")]
	public class NetworkCardController
	{
		[AppResource("NetworkCardService")]
		public INetworkCardService CardService;

		[AppUri("GetCardList")]
		public JArray GetCardList()
		{
			return CardService.GetCardList();
		}

		[AppUri("GetIPAddress")]
		public string GetIPAddress(string param)
		{
			return CardService.GetIPAddress(param);
		}

		[AppUri("GetCardId")]
		public JToken GetCardId([AppParameter] JArray param)
		{
			return CardService.GetCardId(param);
		}
	}
}
