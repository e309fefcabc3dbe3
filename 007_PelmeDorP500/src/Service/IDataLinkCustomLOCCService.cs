/*
 * Declares one data-link method, AddLOC, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义库位数据链接服务接口
    /// </summary>
    public interface IDataLinkCustomLOCCService
    {
        void AddLOC(JToken param);
    }
}
