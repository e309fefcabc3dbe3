using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// PLC地址解析器的接口
    /// </summary>
    public interface IMitsubishiPLCAddressResolver
    {
        /// <summary>
        /// 根据参数值查询存储区
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken CheckPLCAddress(string param);

        /// <summary>
        /// Builds an address from a JSON token. CheckPLCAddress takes the raw string instead.
        /// </summary>
        JToken GetPLCAdderss(JToken param);
    }
}
