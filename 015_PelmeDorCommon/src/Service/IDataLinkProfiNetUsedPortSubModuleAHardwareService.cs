using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetUsedPortSubModuleAHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetUsedPortSubModuleAHardwareService
    {
        JToken GetModule(JToken param);
    }
}
