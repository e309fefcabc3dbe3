/*
 * Takes JToken entries through AddTST, returns a JArray from GetTSTList and returns one JToken for
 * a string.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITSTManager : IDisposable
    {
        void AddTST(JToken param);
        JArray GetTSTList();
        JToken GetTSTByValue(String param);
    }
}
