/*
 * Declares UpdateName for groups, which takes JSON parameters and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelGroupObserverService
    {
        void UpdateName(JToken param);
    }
}
