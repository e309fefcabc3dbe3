/*
 * Returns groups as a JSON array from a string, or one group from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET参数组构造器
    /// </summary>
    public interface IProfiNetArgumentGroupBuilder
    {
        JArray GetGroupList(string param);
        JToken GetGroup(JToken param);
    }
}
