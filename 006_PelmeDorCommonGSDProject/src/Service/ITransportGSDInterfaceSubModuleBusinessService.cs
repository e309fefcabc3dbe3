/*
 * Declares reading an interface submodule as a JToken from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDInterfaceSubModuleBusinessService
    {
        JToken GetModule(string param);
    }
}
