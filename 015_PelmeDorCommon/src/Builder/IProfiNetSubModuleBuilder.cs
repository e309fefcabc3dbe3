/*
 * Pairs a sub-module list lookup by string with a single-module lookup by JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET子模块(IO模块)构造器
    /// </summary>
    public interface IProfiNetSubModuleBuilder
    {
        JArray GetModuleList(string param);
        JToken GetModule(JToken param);
    }
}
