/*
 * Declares finding a module by GSD id from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDModuleCService
    {
        JToken GetModuleByGSDId(JToken param);
    }
}
