/*
 * Delegates appending, inserting and deleting variables to the IMemoryVariableActionService
 * resource named MemoryVariableActionService; the string results of append and insert are returned
 * untouched.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;



namespace PelmeDor.Common.TMMM.Service.Impl
{
	[AppService(Name = "MemoryVariableActionBusinessService", Type = typeof(IMemoryVariableActionBusinessService))]
	public class MemoryVariableActionBusinessServiceImpl : IMemoryVariableActionBusinessService
	{
		[AppResource("MemoryVariableActionService")] public IMemoryVariableActionService VariableService;
		
		public string AppendVariable(JToken param)
		{
			return VariableService.AppendVariable(param);
		}

		public string InsertVariable(JToken param)
		{
			return VariableService.InsertVariable(param);
		}

		public void DeleteVariable(string param)
		{
			VariableService.DeleteVariable(param);
		}
	}
}
