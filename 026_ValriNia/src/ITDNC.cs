/*
 * Disposable contract that takes ITDN instances, returns a JArray from Filter, returns one ITDN
 * from GetTDN, and clears.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;

namespace ValriNia
{
    public interface ITDNC : IDisposable
    {
        void AddTDN(ITDN param);

        JArray Filter(JToken param);

        ITDN GetTDN(JToken param);

        void Clear();
    }
}
