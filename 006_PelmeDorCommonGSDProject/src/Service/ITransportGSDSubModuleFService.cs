/*
 * Declares reading a submodule as a JToken from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDSubModuleFService
    {
        JToken GetModule(string param);
    }
}
