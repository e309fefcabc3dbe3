/*
 * Declares variable lookups: an id from a JSON parameter, and a variable token by id or by name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface ITransportCALVOMEXGlobalVariable2Service
    {
        int GetVariableId(JToken param);

        JToken GetVariableById(int param);

        JToken GetVariableByName(string param);
    }
}
