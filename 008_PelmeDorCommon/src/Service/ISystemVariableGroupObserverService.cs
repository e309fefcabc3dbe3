/*
 * Declares one void UpdateName that takes its input as a single JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISystemVariableGroupObserverService
    {
        void UpdateName(JToken param);
    }
}
