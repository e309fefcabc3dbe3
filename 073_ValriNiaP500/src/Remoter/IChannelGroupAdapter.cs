/*
 * Declares module lookups: an array gives a module list, a token gives one module.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IChannelGroupAdapter
    {
        JArray GetModuleList(JArray param);

        JToken GetModule(JToken param);
    }
}
