/*
 * Declares one void UpdateGroup that takes its input as a single JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableGroupObserverBusinessService
    {
        void UpdateGroup(JToken param);
    }
}
