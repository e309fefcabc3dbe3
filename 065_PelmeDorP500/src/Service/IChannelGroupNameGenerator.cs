/*
 * Generates a group name result as JSON from JSON parameters.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelGroupNameGenerator
    {
        JToken Generate(JToken param);
    }
}
