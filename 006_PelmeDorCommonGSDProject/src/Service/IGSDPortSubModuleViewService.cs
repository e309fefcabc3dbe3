/*
 * Declares listing port submodules as a JArray from one JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDPortSubModuleViewService
    {
        JArray GetModuleList(JToken param);
    }
}
