/*
 * Declares AddModule, taking addModuleParam and moduleJToken as JSON tokens and returning a
 * string, like the other two-token AddModule contracts.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPortSubModuleAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetPortSubModuleAService
    {
        string AddModule(JToken addModuleParam, JToken moduleJToken);
    }
}
