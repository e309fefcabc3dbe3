/*
 * Pairs a group list lookup by string with a single-group lookup by JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET变量组构造器
    /// </summary>
    public interface IProfiNetVariableGroupBuilder
    {
        JArray GetGroupList(string param);
        JToken GetGroup(JToken param);
    }
}
