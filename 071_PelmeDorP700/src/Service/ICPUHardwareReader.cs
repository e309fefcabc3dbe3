/*
 * Declares reading the CPU hardware entries as a list, or a single entry by name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// CPU硬件数据读取器。
    /// </summary>
    public interface ICPUHardwareReader
    {
        JArray GetCPUList();
        JToken GetCPUByName(string param);
    }
}
