/*
 * Declares a variable list query and a single variable lookup by data id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryVariableBusinessService
	{
		JArray GetVariableList(string param);
		JToken GetVariableByDataId(string param);
	}
}
