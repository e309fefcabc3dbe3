/*
 * Declares how CM710 slave ETH JSON is built from remote and hardware inputs, either as arrays or
 * as single tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CM710
{
    public interface IETHAdapter
    {
        JArray GetETHList(JArray remoteETHJArray, JArray hardwareETHJArray);
        JToken GetETH(JToken remoteETHJToken, JToken hardwareETHJToken);
    }
}
