/*
 * Forwards group lookups by data id, by key and by parent id to the IMemoryGroupService held in
 * BlockService. It returns the JToken or JArray results as they are, adding no checks or
 * conversion of its own.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;



namespace PelmeDor.Common.TMMM.Service.Impl
{
	[AppService(Name = "MemoryGroupBusinessService", Type = typeof(IMemoryGroupBusinessService))]
	public class MemoryGroupBusinessServiceImpl : IMemoryGroupBusinessService
	{
		[AppResource("MemoryGroupService")] public IMemoryGroupService BlockService;
		
		public JToken GetGroupByDataId(string param)
		{
			return BlockService.GetGroupByDataId(param);
		}

		public JToken GetGroupByKey(JToken param)
		{
			return BlockService.GetGroupByKey(param);
		}

		public JArray GetGroupListByParentId(string param)
		{
			return BlockService.GetGroupListByParentId(param);
		}

		public JArray GetGroupListByDataId(string param)
		{
			return BlockService.GetGroupListByDataId(param);
		}
	}
}
