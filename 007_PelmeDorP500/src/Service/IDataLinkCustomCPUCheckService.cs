using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义CPU数据链接服务接口
    /// </summary>
    public interface IDataLinkCustomCPUCheckService
    {
        /// <summary>
        /// CPU重名验证
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool CheckRepeat(string param);
    }
}
