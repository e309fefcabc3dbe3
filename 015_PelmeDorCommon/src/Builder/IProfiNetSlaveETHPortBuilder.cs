/*
 * Fetches one slave port as a JSON token given its parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET从站-网口构造器
    /// </summary>
    public interface IProfiNetSlaveETHPortBuilder
    {
        JToken GetPortByParentId(string param);
    }
}
