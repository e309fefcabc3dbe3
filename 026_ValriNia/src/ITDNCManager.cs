/*
 * Same operations as ITDNC but without IDisposable, except that Clear takes a JToken argument.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools;

namespace ValriNia
{
    public interface ITDNCManager
    {
        void AddTDN(ITDN param);

        JArray Filter(JToken param);

        ITDN GetTDN(JToken param);

        void Clear(JToken param);
    }
}
