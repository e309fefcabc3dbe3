/*
 * Declares the five lookups behind the /Memory controller: two list queries returning arrays and
 * three single-block queries returning tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryBlockService
	{
		JArray GetBlockListByParentId(string param);
		JArray GetBlockListByDataId(string param);
		JToken GetBlockById(string param);
		JToken GetBlockByDataId(string param);
		JToken GetBlockByKey(JToken param);
	}
}
