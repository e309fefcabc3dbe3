/*
 * Fetches a single real-time setting as a JSON token by parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET-CPU-实时设置构造器
    /// </summary>
    public interface IProfiNetCPURealTimeSettingBuilder
    {
        JToken GetSettingByParentId(string param);
    }
}
