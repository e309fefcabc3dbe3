using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetFixedPortSubModuleAHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetFixedPortSubModuleAHardwareService
    {
        JToken GetModule(JToken param);
    }
}
