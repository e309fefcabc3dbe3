/*
 * Declares one Sort operation that turns a JToken argument into a JArray.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDDS
    {
        JArray Sort(JToken param);
    }
}
