/*
 * Declares fetching a CM720 slave device as a JToken from one JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// 从站设备（CM720）适配器接口。
    /// </summary>
    public interface ICM720SlaveDeviceAdapter
    {
        JToken GetDevice(JToken param);
    }
}
