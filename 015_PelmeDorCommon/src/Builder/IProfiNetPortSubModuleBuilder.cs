/*
 * Returns a JSON array of port IO modules for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET从站端口IO模块构造器
    /// </summary>
    public interface IProfiNetPortSubModuleBuilder
    {
        JArray GetModuleList(string param);
    }
}
