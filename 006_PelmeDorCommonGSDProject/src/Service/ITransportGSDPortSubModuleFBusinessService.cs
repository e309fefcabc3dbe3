/*
 * Declares reading a port submodule as a JToken from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDPortSubModuleFBusinessService
    {
        JToken GetModule(string param);
    }
}
