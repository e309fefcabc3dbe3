using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义数据链接服务接口
    /// </summary>
    public interface IDataLinkCustomLOCBService
    {
        /// <summary>
        /// 删除LOC
        /// </summary>
        void DeleteLOC(string param);
    }
}
