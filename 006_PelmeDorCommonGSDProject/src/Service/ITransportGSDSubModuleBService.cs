/*
 * Declares reading a submodule as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDSubModuleBService
    {
        JToken GetModule(JToken param);
    }
}
