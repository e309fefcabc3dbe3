/*
 * Declares one member, UpdateVariable, which takes a JToken and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCVariableObserverBusinessService
    {
        void UpdateVariable(JToken param);
    }
}
