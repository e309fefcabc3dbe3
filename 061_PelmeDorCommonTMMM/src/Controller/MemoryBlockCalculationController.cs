/*
 * Forwards Recovery, which takes a string, and Expand, which takes JSON, to the injected
 * BlockService; both return nothing, so callers get no result back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
	[AppController("/Memory/Block/Calculation")]
	public class MemoryBlockCalculationController
	{
		[AppResource("TransportMemoryBlockCalculationService")]
		public ITransportMemoryBlockCalculationService BlockService;

		[AppUri("Recovery")]
		public void Recovery([AppParameter] string param)
		{
			BlockService.Recovery(param);
		}

		[AppUri("Expand")]
		public void Expand([AppParameter] JToken param)
		{
			BlockService.Expand(param);
		}
	}
}
