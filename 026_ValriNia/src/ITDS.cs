/*
 * Disposable contract carrying read-only ScanType and ScanProtocol strings, with Startup and
 * Shutdown operations that each take a JToken argument.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;

namespace ValriNia
{
    public interface ITDS : IDisposable
    {
        String ScanType
        {
            get;
        }

        String ScanProtocol
        {
            get;
        }

        void Startup(JToken param);

        void Shutdown(JToken param);
    }
}
