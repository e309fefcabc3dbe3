/*
 * Declares how one ETH port JSON result is produced from a remote input and a hardware input,
 * either for whole arrays or for single tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.CPU
{
    /// <summary>
    /// ETH口CPU适配器
    /// </summary>
    public interface IETHPortAdapter
    {
        JArray GetETHList(JArray remoteETHJArray, JArray hardwareETHJArray);
        JToken GetETH(JToken remoteETHJToken, JToken hardwareETHJToken);

    }
}
