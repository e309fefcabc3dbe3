/*
 * Pairs a variable list lookup by string with a single-variable lookup by JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET变量构造器
    /// </summary>
    public interface IProfiNetVariableBuilder
    {
        JArray GetVariableList(string param);
        JToken GetVariable(JToken param);
    }
}
