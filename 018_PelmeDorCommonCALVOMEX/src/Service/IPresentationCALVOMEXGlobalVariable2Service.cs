/*
 * Declares a refresh that takes a JSON array and returns a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface IPresentationCALVOMEXGlobalVariable2Service
    {
        JToken RefreshVariableList(JArray param);
    }
}
