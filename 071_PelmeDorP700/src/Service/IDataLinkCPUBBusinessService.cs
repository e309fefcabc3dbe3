/*
 * Declares deleting a CPU identified by one string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 数据链路层CPUB业务服务。
    /// </summary>
    public interface IDataLinkCPUBBusinessService
    {
        void DeleteCPU(string param);
    }
}
