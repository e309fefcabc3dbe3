using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetUsedSubModuleHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetUsedSubModuleHardwareService
    {
        JArray GetModuleList(string param);
    }
}
