/*
 * Disposable factory carrying read-only ScanType and ScanProtocol strings, whose TryFormat maps
 * one JToken to another JToken.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Config;

namespace ValriNia
{
    public interface ITDDFactory : IDisposable
    {
        String ScanType
        {
            get;
        }

        String ScanProtocol
        {
            get;
        }

        JToken TryFormat(JToken param);
    }
}
