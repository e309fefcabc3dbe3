/*
 * Takes ITSIFactory instances through AddFactory and returns a JArray from a JToken; disposable.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITSIFactoryManager : IDisposable
    {
        void AddFactory(ITSIFactory param);
        JArray GetTSIList(JToken param);
    }
}
