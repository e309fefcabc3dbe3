/*
 * Forwards two update calls, each with a JSON parameter, to the injected LOC refresh service. One
 * is a plain update and one is keyed by parent id, and both return nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/Refresh/LOC")]
	public class LOCRefreshController
	{
		[AppResource("LOCRefreshService")]
		public ILOCRefreshService LOCService;

		[AppUri("UpdateLOC")]
		public void UpdateLOC([AppParameter]JToken param)
		{
			LOCService.UpdateLOC(param);
		}

		[AppUri("UpdateLOCByParentId")]
		public void UpdateLOCByParentId([AppParameter]JToken param)
		{
			LOCService.UpdateLOCByParentId(param);
		}
	}
}
