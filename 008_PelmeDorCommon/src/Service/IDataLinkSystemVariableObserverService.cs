/*
 * Has the same void UpdateVariable(JToken) signature as the business-service variant, declared
 * separately.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableObserverService
    {
        void UpdateVariable(JToken param);
    }
}
