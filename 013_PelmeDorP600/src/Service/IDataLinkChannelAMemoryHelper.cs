/*
 * Declares a variable add from a JSON token that returns a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelAMemoryHelper
    {
        JToken AddVariable(JToken param);
    }
}
