/*
 * Returns a JSON array of variables for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface IChannelVariableBuilder
    {
        JArray GetVariableList(string param);
    }
}
