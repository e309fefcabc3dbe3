/*
 * Declares how one COM port JSON result is produced from a remote input and a hardware input,
 * either for whole arrays or for single tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.CPU
{
    /// <summary>
    /// COM口CPU适配器
    /// </summary>
    public interface ICOMPortAdapter
    {
        JArray GetCOMList(JArray remoteCOMJArray, JArray hardwareCOMJArray);
        JToken GetCOM(JToken remoteCOMJToken, JToken hardwareCOMJToken);
    }
}
