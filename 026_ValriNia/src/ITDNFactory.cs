/*
 * Disposable factory described by four read-only strings (ScanType, ScanProtocol, ProductFamily
 * and Name), whose TryGenerate returns an ITDN for a JToken argument.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;

namespace ValriNia
{
    public interface ITDNFactory : IDisposable
    {
        String ScanType
        {
            get;
        }

        String ScanProtocol
        {
            get;
        }

        String ProductFamily
        {
            get;
        }

        String Name
        {
            get;
        }

        ITDN TryGenerate(JToken param);
    }
}
