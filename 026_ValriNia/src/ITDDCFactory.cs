/*
 * Disposable factory with a read-only Name whose GenerateTDDC builds an ITDDC from a JToken
 * argument.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;

namespace ValriNia
{
    public interface ITDDCFactory : IDisposable
    {
        String Name
        {
            get;
        }

        ITDDC GenerateTDDC(JToken param);
    }
}
