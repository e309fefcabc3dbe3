/*
 * Declares reading a submodule as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDSubModuleAService
    {
        JToken GetModule(JToken param);
    }
}
