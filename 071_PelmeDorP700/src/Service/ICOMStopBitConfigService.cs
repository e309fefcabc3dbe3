using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// COM口停止位配置服务。
    /// </summary>
    public interface ICOMStopBitConfigService
    {
        /// <summary>
        /// 获取停止位列表。
        /// </summary>
        /// <returns></returns>
        JArray GetStopBitList();

        /// <summary>
        /// 根据名称获取停止位。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetStopBitByName(string param);
    }
}
