/*
 * Forwards AddGroupByName with its JSON parameter to the injected data link group E business
 * service and returns the string that service produces.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Business/Channel")]
	public class DataLinkChannelGroupEBusinessController
	{
		[AppResource("DataLinkChannelGroupEBusinessService")]
		public IDataLinkChannelGroupEBusinessService GroupService;

		[AppUri("AddGroupByName")]
		public string AddGroupByName([AppParameter]JToken param)
		{
			return GroupService.AddGroupByName(param);
		}
	}
}
