/*
 * Declares a lookup that maps a JSON token query to a module JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualPortSubModuleAHardwareService
    {
        JToken GetModule(JToken param);
    }
}
