/*
 * Computes an integer address from a JSON token parameter for a variable group.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET变量组内存构造器
    /// </summary>
    public interface IProfiNetVariableGroupMemoryBuilder
    {
        int GetAddress(JToken param);
    }
}
