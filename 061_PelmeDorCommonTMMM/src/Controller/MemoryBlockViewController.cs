/*
 * Offers the same five block lookups as the /Memory controller under its own path, but binds
 * IMemoryBlockViewService, a separate interface with identical signatures. Each method forwards
 * its parameter and returns the service's JSON as is, so the two paths can answer differently
 * depending on the implementations behind the two resources.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
	[AppController("/View/Memory")]
	public class MemoryBlockViewController
	{
		[AppResource("MemoryBlockViewService")]
		public IMemoryBlockViewService BlockService;

		[AppUri("GetBlockListByParentId")]
		public JArray GetBlockListByParentId([AppParameter] string param)
		{
			return BlockService.GetBlockListByParentId(param);
		}

		[AppUri("GetBlockListByDataId")]
		public JArray GetBlockListByDataId([AppParameter] string param)
		{
			return BlockService.GetBlockListByDataId(param);
		}

		[AppUri("GetBlockById")]
		public JToken GetBlockById([AppParameter] string param)
		{
			return BlockService.GetBlockById(param);
		}

		[AppUri("GetBlockByDataId")]
		public JToken GetBlockByDataId([AppParameter] string param)
		{
			return BlockService.GetBlockByDataId(param);
		}

		[AppUri("GetBlockByKey")]
		public JToken GetBlockByKey([AppParameter] JToken param)
		{
			return BlockService.GetBlockByKey(param);
		}
	}
}
