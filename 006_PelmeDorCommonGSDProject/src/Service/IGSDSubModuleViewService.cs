/*
 * Declares listing submodules as a JArray from one JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDSubModuleViewService
    {
        JArray GetModuleList(JToken param);
    }
}
