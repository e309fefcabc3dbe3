/*
 * Declares how CI710 slave COM JSON is built from remote and hardware inputs, either as arrays or
 * as single tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CI710
{
    public interface ICOMAdapter
    {
        JArray GetCOMList(JArray remoteCOMJArray, JArray hardwareCOMJArray);
        JToken GetCOM(JToken remoteCOMJToken, JToken hardwareCOMJToken);
    }
}
