/*
 * Passes UpdateVariable's JSON parameter to the injected channel status refresh service under the
 * /Refresh/Channel/Status path. The controller itself holds no state or logic.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Refresh/Channel/Status")]
	public class ChannelStatusVariableController
	{
		[AppResource("ChannelStatusRefreshService")]
		public IChannelStatusRefreshService VariableService;

		[AppUri("UpdateVariable")]
		public void UpdateVariable([AppParameter]JToken param)
		{
			VariableService.UpdateVariable(param);
		}
	}
}
