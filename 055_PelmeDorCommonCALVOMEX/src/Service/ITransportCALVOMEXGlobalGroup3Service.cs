/*
 * Declares group lookups by data id or by name, each returning a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface ITransportCALVOMEXGlobalGroup3Service
    {
        JToken GetGroupByDataId(string param);

        JToken GetGroupByName(string param);
    }
}
