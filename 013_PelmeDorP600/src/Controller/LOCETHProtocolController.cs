/*
 * Forwards ETH protocol calls to the injected service. Add passes a JSON body and returns the
 * service's string. List delete and list read pass a string, which the LOCETHProtocolService
 * implementation matches against parent_id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
	[AppController("/LOC/ETH")]
	public class LOCETHProtocolController
	{
		[AppResource("LOCETHProtocolService")]
		public ILOCETHProtocolService ProtocolService;


		[AppUri("AddProtocol")]
		public string AddProtocol([AppParameter]JToken param)
		{
			return ProtocolService.AddProtocol(param);
		}

		[AppUri("DeleteProtocolList")]
		public void DeleteProtocolList([AppParameter]string param)
		{
			ProtocolService.DeleteProtocolList(param);
		}

		[AppUri("GetProtocolList")]
		public JArray GetProtocolList([AppParameter]string param)
		{
			return ProtocolService.GetProtocolList(param);
		}
	}
}
