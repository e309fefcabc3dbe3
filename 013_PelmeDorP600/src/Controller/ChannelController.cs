/*
 * Each AppUri method hands its argument to the single injected channel service and returns that
 * service's result as is. Add and update take a JSON body, while delete and get take a plain
 * string. AddChannel returns the string the service produces. The controller holds no state and
 * makes no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Channel")]
	public class ChannelController
	{
		[AppResource("ChannelService")]
		public IChannelService ChannelService;

		[AppUri("AddChannel")]
		public string AddChannel([AppParameter]JToken param)
		{
			return ChannelService.AddChannel(param);
		}

		[AppUri("UpdateChannel")]
		public void UpdateChannel([AppParameter]JToken param)
		{
			ChannelService.UpdateChannel(param);
		}

		[AppUri("DeleteChannel")]
		public void DeleteChannel([AppParameter]string param)
		{
			ChannelService.DeleteChannel(param);
		}

		[AppUri("DeleteChannelList")]
		public void DeleteChannelList([AppParameter]string param)
		{
			ChannelService.DeleteChannelList(param);
		}

		[AppUri("GetChannel")]
		public JToken GetChannel([AppParameter]string param)
		{
			return ChannelService.GetChannel(param);
		}

		[AppUri("GetChannelList")]
		public JArray GetChannelList([AppParameter]string param)
		{
			return ChannelService.GetChannelList(param);
		}
	}
}
