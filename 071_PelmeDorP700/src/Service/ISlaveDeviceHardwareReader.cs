/*
 * Declares reading slave device hardware entries as a list, or a single entry by name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 从站设备硬件数据(InstallPath)读取器。
    /// </summary>
    public interface ISlaveDeviceHardwareReader
    {
        JArray GetDeviceList();
        JToken GetDeviceByName(string param);
    }
}
