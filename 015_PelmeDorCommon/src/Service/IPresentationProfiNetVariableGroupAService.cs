/*
 * Declares a lookup that maps a JSON token query to a single group token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetVariableGroupAService
    {
        JToken GetGroup(JToken param);
    }
}
