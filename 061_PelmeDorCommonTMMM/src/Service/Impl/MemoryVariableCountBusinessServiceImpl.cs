/*
 * Passes the identifier to the IMemoryVariableCountService held in the field BlockService and
 * returns its absolute address value unchanged.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;



namespace PelmeDor.Common.TMMM.Service.Impl
{
	[AppService(Name = "MemoryVariableCountBusinessService", Type = typeof(IMemoryVariableCountBusinessService))]
	public class MemoryVariableCountBusinessServiceImpl : IMemoryVariableCountBusinessService
	{
		[AppResource("MemoryVariableCountService")] public IMemoryVariableCountService BlockService;
		
		public int GetAbsoluteAddress(string param)
		{
			return BlockService.GetAbsoluteAddress(param);
		}
	}
}
