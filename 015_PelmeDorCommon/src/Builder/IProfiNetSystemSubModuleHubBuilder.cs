/*
 * Fetches one system hub as a JSON token given its parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET系统子模块枢纽构造器
    /// </summary>
    public interface IProfiNetSystemSubModuleHubBuilder
    {
        JToken GetHubByParentId(string param);
    }
}
