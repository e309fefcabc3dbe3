/*
 * Declares one call that returns a JArray of ports for a string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSCOMPortConfigService
    {
        JArray GetPortList(string param);
    }
}
