using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// TFC720I设备解析器
    /// </summary>
    public interface ITFCI720DPDeviceParser
    {
        /// <summary>
        /// 获取参数集合
        /// </summary>
        /// <param name="deviceJToken">设备</param>
        /// <param name="fileByteArray">参数文件字节数组</param>
        /// <param name="paramStartIndex">参数数据开始索引</param>
        void GetParamList(in JToken deviceJToken, in byte[] fileByteArray, in int paramStartIndex);

        /// <summary>
        /// 检查配置
        /// </summary>
        /// <param name="deviceJToken">设备</param>
        void CheckConfig(in JToken deviceJToken);

        /// <summary>
        /// 获取模块包集合
        /// </summary>
        /// <param name="deviceJToken">设备</param>
        /// <returns>模块包集合</returns>
        JArray GetModulePackList(in JToken deviceJToken);

        /// <summary>
        /// 获取模块集合
        /// </summary>
        /// <param name="deviceJToken">设备</param>
        /// <param name="modulePackJToken">模块包</param>
        /// <param name="identifierJArray">标识符集合</param>
        /// <returns>模块集合</returns>
        JArray GetModuleList(in JToken deviceJToken, in JToken modulePackJToken, in JArray identifierJArray);
    }
}
