/*
 * Fetches one slave interface as a JSON token given its parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET从站接口构造器
    /// </summary>
    public interface IProfiNetSlaveInterfaceBuilder
    {
        JToken GetInterfaceByParentId(string param);
    }
}
