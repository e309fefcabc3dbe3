/*
 * Declares adding a module from a parameter token and a module token; the call returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualPortSubModuleAService
    {
        string AddModule(JToken addModuleParam, JToken moduleJToken);
    }
}
