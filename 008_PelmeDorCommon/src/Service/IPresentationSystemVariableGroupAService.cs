/*
 * Declares a parameterless GetGroup that returns its result as one JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationSystemVariableGroupAService
    {
        JToken GetGroup();
    }
}
