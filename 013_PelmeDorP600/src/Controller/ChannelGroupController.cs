/*
 * Forwards group add, update, delete and read calls to the injected group service. Add and update
 * pass JSON bodies, and the rest pass a plain string. It carries the same /Channel controller path
 * as ChannelController, and its AppUri names all end in Group, unlike that controller's Channel
 * names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Channel")]
	public class ChannelGroupController
	{
		[AppResource("ChannelGroupService")]
		public IChannelGroupService GroupService;

		[AppUri("AddGroup")]
		public string AddGroup([AppParameter]JToken param)
		{
			return GroupService.AddGroup(param);
		}

		[AppUri("UpdateGroup")]
		public void UpdateGroup([AppParameter]JToken param)
		{
			GroupService.UpdateGroup(param);
		}

		[AppUri("DeleteGroup")]
		public void DeleteGroup([AppParameter]string param)
		{
			GroupService.DeleteGroup(param);
		}

		[AppUri("GetGroup")]
		public JToken GetGroup([AppParameter]string param)
		{
			return GroupService.GetGroup(param);
		}

		[AppUri("GetGroupList")]
		public JArray GetGroupList([AppParameter]string param)
		{
			return GroupService.GetGroupList(param);
		}
	}
}
