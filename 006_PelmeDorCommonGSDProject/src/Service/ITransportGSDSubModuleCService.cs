/*
 * Declares finding a submodule by GSD id from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDSubModuleCService
    {
        JToken GetModuleByGSDId(JToken param);
    }
}
