/*
 * Declares variable lookups by numeric id, data id or name, each returning a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface ITransportCALVOMEXGlobalVariable3Service
    {
        JToken GetVariableById(int param);

        JToken GetVariableByDataId(string param);

        JToken GetVariableByName(string param);
    }
}
