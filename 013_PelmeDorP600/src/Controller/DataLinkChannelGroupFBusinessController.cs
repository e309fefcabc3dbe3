/*
 * Forwards DeleteGroup, given a string parameter, to the injected data link group F business
 * service. Nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Business/Channel")]
	public class DataLinkChannelGroupFBusinessController
	{
		[AppResource("DataLinkChannelGroupFBusinessService")]
		public IDataLinkChannelGroupFBusinessService GroupService;

		[AppUri("DeleteGroup")]
		public void DeleteGroup([AppParameter]string param)
		{
			GroupService.DeleteGroup(param);
		}
	}
}
