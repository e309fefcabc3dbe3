/*
 * Disposable factory carrying read-only ScanType and ScanProtocol strings. Its TryParse takes a
 * raw byte array and returns a JToken.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;

namespace ValriNia
{
    public interface ITDIFactory : IDisposable
    {
        String ScanType
        {
            get;
        }

        String ScanProtocol
        {
            get;
        }

        JToken TryParse(Byte[] param);
    }
}
