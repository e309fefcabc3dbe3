/*
 * Disposable factory carrying a read-only ScanType string, whose Generate produces an ITDDLV from
 * a JToken argument.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;
using Mimevan.Tools.UI;

namespace ValriNia
{
    public interface ITDDLVFactory : IDisposable
    {
        String ScanType
        {
            get;
        }

        ITDDLV Generate(JToken param);
    }
}
