/*
 * Has the same GetVariableByName signature, JToken in and JToken out, as the Presentation A
 * interface.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationSystemVariableBBusinessService
    {
        JToken GetVariableByName(JToken param);
    }
}
