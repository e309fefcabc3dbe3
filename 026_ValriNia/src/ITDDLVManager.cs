/*
 * GetTDDLV returns an ITDDLV for a JToken argument, and Clear also takes a JToken.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDDLVManager
    {
        ITDDLV GetTDDLV(JToken param);

        void Clear(JToken param);
    }
}
