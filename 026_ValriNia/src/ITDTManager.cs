/*
 * AddTDT takes a JToken; GetTDTList returns a JArray, and GetTDTByValue returns a JToken for a
 * string.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDTManager
    {
        void AddTDT(JToken param);

        JArray GetTDTList();

        JToken GetTDTByValue(String param);
    }
}
