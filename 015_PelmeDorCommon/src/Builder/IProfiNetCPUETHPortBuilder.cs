/*
 * Looks up one port as a JSON token given its parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET-CPU-端口构造器
    /// </summary>
    public interface IProfiNetCPUETHPortBuilder
    {
        JToken GetPortByParentId(string param);
    }
}
