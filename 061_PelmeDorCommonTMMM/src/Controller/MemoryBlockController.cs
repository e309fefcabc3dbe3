/*
 * Read-only block lookups: each method hands its parameter to BlockService and returns the JSON it
 * gets back, arrays for the two list queries and single tokens for the rest. GetBlockByKey is the
 * only one taking JSON rather than a string, and no result is checked for null here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
	[AppController("/Memory")]
	public class MemoryBlockController
	{
		[AppResource("MemoryBlockService")]
		public IMemoryBlockService BlockService;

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
