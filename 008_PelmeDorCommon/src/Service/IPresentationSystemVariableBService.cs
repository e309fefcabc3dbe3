/*
 * Has a GetVariableByName signature identical to the BBusinessService variant, declared as its own
 * interface.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationSystemVariableBService
    {
        JToken GetVariableByName(JToken param);
    }
}
