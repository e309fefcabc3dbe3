/*
 * Declares the two variable queries that MemoryVariable2ServiceImpl implements.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryVariable2Service
    {
        JArray GetVariableList(string param);

        JToken GetVariableByDataId(string param);
    }
}
