/*
 * Declares memory allocation driven by one JToken parameter, with nothing returned.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 数据链路层CPUMemory父类。
    /// </summary>
    public interface IDataLinkCPUMemoryHelper
    {
        void AllocMemory(JToken param);
    }
}
