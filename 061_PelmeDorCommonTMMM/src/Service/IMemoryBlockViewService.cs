/*
 * Has the same five signatures as IMemoryBlockService but is a separate type, so implementing one
 * does not satisfy the other.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryBlockViewService
	{
		JArray GetBlockListByParentId(string param);
		JArray GetBlockListByDataId(string param);
		JToken GetBlockById(string param);
		JToken GetBlockByDataId(string param);
		JToken GetBlockByKey(JToken param);
	}
}
