/*
 * Disposable factory with a read-only Name and a Startup operation that takes a JToken argument.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;
using Mimevan.Tools.CSS;

namespace ValriNia
{
    public interface ITFBUFactory : IDisposable
    {
        String Name
        {
            get;
        }

        void Startup(JToken param);
    }
}
