/*
 * Declares listing modules as a JArray from one JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDModuleViewService
    {
        JArray GetModuleList(JToken param);
    }
}
