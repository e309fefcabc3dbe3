/*
 * Read contract over CI510 slave COM ports returning lists or one port.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICI510SlaveDeviceCOMPortViewService
    {
        JArray GetPortList(string param);
        /// <summary>
        /// Both the type-name filter and the path lookup take their inputs packed in a JToken.
        /// </summary>
        JArray GetPortListByPortTypeName(JToken param);
        JToken GetPortByPath(JToken param);
    }
}
