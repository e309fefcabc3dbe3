/*
 * Declares UpdateModule, which takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelGroupObserverService
    {
        void UpdateModule(JToken param);
    }
}
