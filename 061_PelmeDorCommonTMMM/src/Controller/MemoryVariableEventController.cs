/*
 * Passes a start-index change notice, given as a string, to VariableService and returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
	[AppController("/Memory/Variable/Event")]
	public class MemoryVariableEventController
	{
		[AppResource("MemoryVariableEventService")]
		public IMemoryVariableEventService VariableService;
		
		[AppUri("StartIndexChanged")]
		public void StartIndexChanged([AppParameter] string param)
		{
			VariableService.StartIndexChanged(param);
		}
	}
}
