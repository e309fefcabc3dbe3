/*
 * Declares adding a CPU identified by a name string, with nothing returned.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 数据链路层CPUC业务服务。
    /// </summary>
    public interface IDataLinkCPUCBusinessService
    {
        void AddCPUByName(string param);
    }
}
