/*
 * Declares one void UpdateVariable that takes its input as a single JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableObserverBusinessService
    {
        void UpdateVariable(JToken param);
    }
}
