/*
 * Declares reading a port submodule as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDPortSubModuleAService
    {
        JToken GetModule(JToken param);
    }
}
