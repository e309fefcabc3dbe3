using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义库位传输服务
    /// </summary>
    public interface ITransportCustomLOCService
    {
        /// <summary>
        /// 修改库位
        /// </summary>
        /// <param name="param"></param>
        void UpdateLOC(JToken param);
    }
}
