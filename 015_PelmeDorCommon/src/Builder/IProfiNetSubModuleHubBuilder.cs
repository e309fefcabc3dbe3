/*
 * Returns a JSON array of modules that belong to a parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET子模块枢纽构造器
    /// </summary>
    public interface IProfiNetSubModuleHubBuilder
    {
        JArray GetModuleListByParentId(string param);
    }
}
