/*
 * Parameterless lookup that returns a single JSON token for the CPU.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET-CPU构造器
    /// </summary>
    public interface IProfiNetCPUBuilder
    {
        JToken GetCPU();
    }
}
