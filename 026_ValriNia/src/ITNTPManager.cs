/*
 * Takes ITNTP items through AddTNTP and has its own JToken Startup; disposable.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITNTPManager : IDisposable
    {
        void AddTNTP(ITNTP param);
        void Startup(JToken param);
    }
}
