/*
 * Declares a lookup that returns an array of modules for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualPortSubModuleCHardwareService
    {
        JArray GetModuleList(string param);
    }
}
