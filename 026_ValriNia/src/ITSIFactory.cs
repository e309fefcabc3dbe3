/*
 * Declares a disposable factory, tagged by ScanType and ScanProtocol, that returns a JArray from a
 * JToken.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITSIFactory : IDisposable
    {
        string ScanType { get; }
        string ScanProtocol { get; }
        JArray GetTSIList(JToken param);
    }
}
