/*
 * Declares a module update taking a JSON token, with no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupObserverService
    {
        void UpdateModule(JToken param);
    }
}
