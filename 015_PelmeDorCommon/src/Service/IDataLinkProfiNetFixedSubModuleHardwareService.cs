using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetFixedSubModuleHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetFixedSubModuleHardwareService
    {
        JArray GetModuleList(string param);
    }
}
