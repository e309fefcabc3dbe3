/*
 * Declares one void UpdateVariable that receives its input as a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISystemVariableObserverService
    {
        void UpdateVariable(JToken param);
    }
}
