/*
 * Declares a module lookup from a JSON token query; it returns a single token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualPortSubModuleBHardwareService
    {
        JToken GetModule(JToken param);
    }
}
