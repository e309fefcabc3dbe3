/*
 * AddVariable takes a JSON token and returns a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelMemoryHelper
    {
        JToken AddVariable(JToken param);
    }
}
