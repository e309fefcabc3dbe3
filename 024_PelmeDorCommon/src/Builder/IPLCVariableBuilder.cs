/*
 * Pairs a variable-list lookup by string, returning a JSON array, with a single-variable lookup
 * taking a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// BUILDER_PLC_MITSUBISHI_VARIABLE命令的构建器接口
    /// </summary>
    public interface IPLCVariableBuilder
    {
        JArray GetVariableList(string param);
        JToken GetVariable(JToken param);
    }
}
