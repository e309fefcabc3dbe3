/*
 * Forwards hub calls to the injected hub service. AddHub returns the service's string result.
 * Update, delete and get are all ByParentId variants: update takes a JSON body, and delete and get
 * take a plain string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Channel/Group")]
	public class ChannelGroupHubController
	{
		[AppResource("ChannelGroupHubService")]
		public IChannelGroupHubService HubService;

		[AppUri("AddHub")]
		public string AddHub([AppParameter]JToken param)
		{
			return HubService.AddHub(param);
		}

		[AppUri("UpdateHubByParentId")]
		public void UpdateHubByParentId([AppParameter]JToken param)
		{
			HubService.UpdateHubByParentId(param);
		}

		[AppUri("DeleteHubByParentId")]
		public void DeleteHubByParentId([AppParameter]string param)
		{
			HubService.DeleteHubByParentId(param);
		}

		[AppUri("GetHubByParentId")]
		public JToken GetHubByParentId([AppParameter]string param)
		{
			return HubService.GetHubByParentId(param);
		}
	}
}
