/*
 * Declares how CI710 slave ETH port JSON is built from a remote input and a hardware input, either
 * for whole arrays or for single tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CI710
{
    /// <summary>
    /// ETH口从站设备CI710适配器
    /// </summary>
    public interface IETHAdapter
    {
        JArray GetETHList(JArray remoteETHJArray, JArray hardwareETHJArray);
        JToken GetETH(JToken remoteETHJToken, JToken hardwareETHJToken);

    }
}
