/*
 * Declares UpdateModule, which takes an update parameter token and a module token as two separate
 * JSON values. It returns nothing, so any outcome is not reported through the signature.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Linq;
using System.Reflection;
using System.Text;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetInterfaceSubModuleRefreshAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetInterfaceSubModuleRefreshAService
    {
        void UpdateModule(JToken updateModuleParam, JToken moduleJToken);
    }
}
