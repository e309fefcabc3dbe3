/*
 * Pairs a group-list lookup by string, returning a JSON array, with a single-group lookup taking a
 * JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// BUILDER_PLC_MITSUBISHI_VARIABLEGROUP命令的构建器接口
    /// </summary>
    public interface IPLCVariableGroupBuilder
    {
        JArray GetGroupList(string param);
        JToken GetGroup(JToken param);
    }
}
