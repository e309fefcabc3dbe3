/*
 * Declares a lookup by name that takes and returns JSON tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationSystemVariableAService
    {
        JToken GetVariableByName(JToken param);
    }
}
