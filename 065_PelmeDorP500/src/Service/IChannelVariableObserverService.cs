/*
 * Single variable update operation that takes a JSON token and has no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelVariableObserverService
    {
        void UpdateVariable(JToken param);
    }
}
