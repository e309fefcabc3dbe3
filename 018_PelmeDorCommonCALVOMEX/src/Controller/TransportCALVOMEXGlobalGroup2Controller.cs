/*
 * Exposes name-based group lookups under "/Global2". One endpoint returns a single group token and
 * the other returns an array of groups; both pass the name straight to the transport group
 * service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller {
   [AppController("/Global2")]
   public class TransportCALVOMEXGlobalGroup2Controller {
	[AppResource("TransportCALVOMEXGlobalGroup2Service")]
	public ITransportCALVOMEXGlobalGroup2Service GroupService;

	[AppUri("GetGroupByName")]
	public JToken GetGroupByName([AppParameter] string param) {
		return GroupService.GetGroupByName(param);
	}

	[AppUri("GetGroupListByName")]
	public JArray GetGroupListByName([AppParameter] string param) {
		return GroupService.GetGroupListByName(param);
	}
}
}
