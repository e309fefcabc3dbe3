/*
 * Forwards group create, append, clear and delete calls unchanged to the IMemoryGroupActionService
 * injected under the name MemoryGroupActionService. The BlockService field must be set before any
 * call, or the member access throws a NullReferenceException.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;


namespace PelmeDor.Common.TMMM.Service.Impl
{
	[AppService(Name = "MemoryGroupActionBusinessService", Type = typeof(IMemoryGroupActionBusinessService))]
	public class MemoryGroupActionBusinessServiceImpl : IMemoryGroupActionBusinessService
	{
		[AppResource("MemoryGroupActionService")] public IMemoryGroupActionService BlockService;
		
		public string CreateGroup(JToken param)
		{
			return BlockService.CreateGroup(param);
		}

		public string AppendGroup(JToken param)
		{
			return BlockService.AppendGroup(param);
		}

		public void ClearGroup(string param)
		{
			BlockService.ClearGroup(param);
		}

		public void DeleteGroup(string param)
		{
			BlockService.DeleteGroup(param);
		}
	}
}
