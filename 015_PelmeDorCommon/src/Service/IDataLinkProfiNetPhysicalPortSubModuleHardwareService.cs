/*
 * Declares GetModuleList, which takes one string and hands back a JArray, so callers get a JSON
 * array rather than a single token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPhysicalPortSubModuleHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetPhysicalPortSubModuleHardwareService
    {
        JArray GetModuleList(string param);
    }
}
