/*
 * Pairs a module list lookup by string with a single-module lookup by JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET模块(IO控制器)构造器
    /// </summary>
    public interface IProfiNetModuleBuilder
    {
        JArray GetModuleList(string param);
        JToken GetModule(JToken param);
    }
}
