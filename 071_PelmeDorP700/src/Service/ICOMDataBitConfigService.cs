using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// COM口数据位配置服务。
    /// </summary>
    public interface ICOMDataBitConfigService
    {
        /// <summary>
        /// 获取数据位列表。
        /// </summary>
        /// <returns></returns>
        JArray GetDataBitList();

        /// <summary>
        /// 根据名称获取数据位。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetDataBitByName(string param);
    }
}
