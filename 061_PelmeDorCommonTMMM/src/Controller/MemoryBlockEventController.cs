/*
 * Routes three block event calls to BlockService. UpdateStartIndex takes JSON and
 * StartIndexChanged takes a string, and neither returns anything. OutOfMemory takes JSON and
 * passes the service's bool back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
	[AppController("/Memory/Block/Event")]
	public class MemoryBlockEventController
	{
		[AppResource("TransportMemoryBlockEventService")]
		public ITransportMemoryBlockEventService BlockService;

		[AppUri("UpdateStartIndex")]
		public void UpdateStartIndex([AppParameter] JToken param)
		{
			BlockService.UpdateStartIndex(param);
		}

		[AppUri("StartIndexChanged")]
		public void StartIndexChanged([AppParameter] string param)
		{
			BlockService.StartIndexChanged(param);
		}

		[AppUri("OutOfMemory")]
		public bool OutOfMemory([AppParameter] JToken param)
		{
			return BlockService.OutOfMemory(param);
		}
	}
}
