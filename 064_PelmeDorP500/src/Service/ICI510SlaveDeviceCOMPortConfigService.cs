/*
 * Contract mapping a string argument to a JArray via GetPortList.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICI510SlaveDeviceCOMPortConfigService
    {
        JArray GetPortList(string param);
    }
}
