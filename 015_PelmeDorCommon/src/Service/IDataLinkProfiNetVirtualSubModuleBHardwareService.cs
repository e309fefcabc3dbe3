/*
 * Declares a module lookup: a JSON token goes in and a JSON token comes back.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualSubModuleBHardwareService
    {
        JToken GetModule(JToken param);
    }
}
