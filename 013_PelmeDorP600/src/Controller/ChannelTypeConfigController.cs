/*
 * Forwards two read calls, one for a list and one for a single type, each with a JSON parameter,
 * to the injected channel type service and returns its results unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Config/Channel")]
	public class ChannelTypeConfigController
	{
		[AppResource("ChannelTypeConfigService")]
		public IChannelTypeConfigService ChannelTypeService;

		[AppUri("GetChannelTypeList")]
		public JArray GetChanneTypeList([AppParameter]JToken param)
		{
			return ChannelTypeService.GetChanneTypeList(param);
		}

		[AppUri("GetChannelType")]
		public JToken GetChannelType([AppParameter]JToken param)
		{
			return ChannelTypeService.GetChannelType(param);
		}
	}
}
