/*
 * Passes the identifier straight to the injected IMemoryGroupCountService and returns its absolute
 * address value without change.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;



namespace PelmeDor.Common.TMMM.Service.Impl
{
	[AppService(Name = "MemoryGroupCountBusinessService", Type = typeof(IMemoryGroupCountBusinessService))]
	public class MemoryGroupCountBusinessServiceImpl : IMemoryGroupCountBusinessService
	{
		[AppResource("MemoryGroupCountService")] public IMemoryGroupCountService BlockService;
		
		public int GetAbsoluteAddress(string param)
		{
			return BlockService.GetAbsoluteAddress(param);
		}
	}
}
