/*
 * Forwards variable append and delete to BlockService. Append returns the service's string and
 * Delete returns nothing. The service interface also declares InsertVariable, which this
 * controller does not route.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
	[AppController("/Memory/Variable/Action")]
	public class MemoryVariableActionController
	{
		[AppResource("MemoryVariableActionService")]
		public IMemoryVariableActionService BlockService;

		[AppUri("Append")]
		public string AppendVariable([AppParameter] JToken param)
		{
			return BlockService.AppendVariable(param);
		}

		[AppUri("Delete")]
		public void DeleteVariable([AppParameter] string param)
		{
			BlockService.DeleteVariable(param);
		}
	}
}
