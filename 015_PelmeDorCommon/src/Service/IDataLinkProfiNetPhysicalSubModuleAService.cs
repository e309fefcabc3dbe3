/*
 * Declares AddModule, taking addModuleParam and moduleJToken as separate JSON tokens and returning
 * a string whose content the interface leaves to the implementer.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System.Text;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPhysicalSubModuleAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetPhysicalSubModuleAService
    {
        string AddModule(JToken addModuleParam, JToken moduleJToken);
    }
}
