/*
 * Declares a lookup that returns an array of modules for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualSubModuleCHardwareService
    {
        JArray GetModuleList(string param);
    }
}
