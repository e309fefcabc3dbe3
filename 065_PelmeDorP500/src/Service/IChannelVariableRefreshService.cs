/*
 * Declares a variable refresh UpdateVariable that takes JSON and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelVariableRefreshService
    {
        void UpdateVariable(JToken param);
    }
}
