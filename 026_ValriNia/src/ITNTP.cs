/*
 * Declares a disposable item that carries ScanType and ScanProtocol strings and is started with a
 * JToken.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITNTP : IDisposable
    {
        string ScanType { get; }
        string ScanProtocol { get; }
        void Startup(JToken param);
    }
}
