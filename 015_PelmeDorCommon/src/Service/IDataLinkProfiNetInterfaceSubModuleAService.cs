/*
 * Declares AddModule, which takes a parameter token and a module token as separate JSON inputs and
 * returns a string to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetInterfaceSubModuleAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetInterfaceSubModuleAService
    {
        string AddModule(JToken addModuleParam, JToken moduleJToken);
    }
}
