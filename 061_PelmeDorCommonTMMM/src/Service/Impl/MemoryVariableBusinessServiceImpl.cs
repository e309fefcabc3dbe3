/*
 * Forwards variable list and single-variable lookups to the injected IMemoryVariableService,
 * returning its JArray or JToken unchanged.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;



namespace PelmeDor.Common.TMMM.Service.Impl
{
	[AppService(Name = "MemoryVariableBusinessService", Type = typeof(IMemoryVariableBusinessService))]
	public class MemoryVariableBusinessServiceImpl : IMemoryVariableBusinessService
	{
		[AppResource("MemoryVariableService")] public IMemoryVariableService VariableService;
		
		public JArray GetVariableList(string param)
		{
			return VariableService.GetVariableList(param);
		}

		public JToken GetVariableByDataId(string param)
		{
			return VariableService.GetVariableByDataId(param);
		}
	}
}
