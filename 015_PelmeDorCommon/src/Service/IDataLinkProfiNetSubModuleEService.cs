/*
 * Declares AddModuleList, combining a JSON token, addModuleListParam, with a JArray, moduleJArray,
 * and returning nothing, as the PortSubModuleE contract does.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSubModuleEServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSubModuleEService
    {
        void AddModuleList(JToken addModuleListParam, JArray moduleJArray);
    }
}
