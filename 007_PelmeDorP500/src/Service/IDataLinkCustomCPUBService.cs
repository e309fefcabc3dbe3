/*
 * Declares a contract whose single member deletes a CPU identified by one string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义CPU数据链接服务接口
    /// </summary>
    public interface IDataLinkCustomCPUBService
    {
        void DeleteCPU(string param);
    }
}
