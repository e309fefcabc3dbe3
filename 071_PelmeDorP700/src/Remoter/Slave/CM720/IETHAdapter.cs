/*
 * Declares how CM720 slave ETH port JSON is built from a remote input and a hardware input, either
 * for whole arrays or for single tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CM720
{
    /// <summary>
    /// ETH口从站设备CM720适配器
    /// </summary>
    public interface IETHAdapter
    {
        JArray GetETHList(JArray remoteETHJArray, JArray hardwareETHJArray);
        JToken GetETH(JToken remoteETHJToken, JToken hardwareETHJToken);

    }
}
