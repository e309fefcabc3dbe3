/*
 * Declares fetching a single group token from a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetVariableGroupBBusinessService
    {
        JToken GetGroup(string param);
    }
}
