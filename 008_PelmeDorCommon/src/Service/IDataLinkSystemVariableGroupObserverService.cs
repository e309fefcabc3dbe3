/*
 * Has the same void UpdateGroup(JToken) signature as the business-service variant, declared
 * separately.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableGroupObserverService
    {
        void UpdateGroup(JToken param);
    }
}
