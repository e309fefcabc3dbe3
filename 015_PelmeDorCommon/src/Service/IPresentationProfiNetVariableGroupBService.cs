/*
 * Declares a single-group lookup by string whose signature matches the business contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetVariableGroupBService
    {
        JToken GetGroup(string param);
    }
}
