/*
 * Declares UpdateModule, which takes JSON parameters and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelGroupObserverBusinessService
    {
        void UpdateModule(JToken param);
    }
}
