/*
 * Declares adding a CPU described by one JToken parameter, with nothing returned.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// cpu远程访问器接口
    /// </summary>
    public interface ICPURemoter
    {
        void AddCPU(JToken param);
    }
}
