/*
 * Returns a JSON array of ports for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET-CPU-端口构造器
    /// </summary>
    public interface IProfiNetCPUPortBuilder
    {
        JArray GetPortList(string param);
    }
}
