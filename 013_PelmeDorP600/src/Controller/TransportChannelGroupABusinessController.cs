/*
 * Hands UpdateGroup's JSON parameter to the injected transport group A business service under the
 * /Business/Channel path, returning nothing and adding no handling.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Business/Channel")]
	public class TransportChannelGroupABusinessController
	{
		[AppResource("TransportChannelGroupABusinessService")]
		public ITransportChannelGroupABusinessService GroupService;

		[AppUri("UpdateGroup")]
		public void UpdateGroup([AppParameter]JToken param)
		{
			GroupService.UpdateGroup(param);
		}
	}
}
