/*
 * Declares how slave device JSON is produced from a remote input and a hardware input, either for
 * whole arrays or for single tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// 从站设备适配器接口。
    /// </summary>
    public interface ISlaveDeviceAdapter
    {
        JArray GetDeviceList(JArray remoteDeviceJArray, JArray hardwareDeviceJArray);
        JToken GetDevice(JToken remoteDeviceJToken, JToken hardwareDeviceJToken);
    }
}
