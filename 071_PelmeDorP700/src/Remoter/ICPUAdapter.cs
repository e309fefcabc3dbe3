/*
 * Declares fetching a CPU as a JToken from one JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// cpu适配器接口
    /// </summary>
    public interface ICPUAdapter
    {
        JToken GetCPU(JToken param);
    }
}
