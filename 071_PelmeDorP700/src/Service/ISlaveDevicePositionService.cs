using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 从站设备端机位服务。
    /// </summary>
    public interface ISlaveDevicePositionService
    {
        /// <summary>
        /// 获取端机位列表。
        /// </summary>
        /// <returns></returns>
        JArray GetPositionList(string param);
    }
}
