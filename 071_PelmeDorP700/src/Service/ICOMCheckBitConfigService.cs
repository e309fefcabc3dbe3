using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 串口校验位配置服务。
    /// </summary>
    public interface ICOMCheckBitConfigService
    {
        /// <summary>
        /// 获取校验位列表。
        /// </summary>
        /// <returns></returns>
        JArray GetCheckBitList();

        /// <summary>
        /// 根据名称获取校验位。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetCheckBitByName(string param);
    }
}
