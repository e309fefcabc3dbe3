/*
 * Declares finding a port submodule by GSD id from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDPortSubModuleCService
    {
        JToken GetModuleByGSDId(JToken param);
    }
}
