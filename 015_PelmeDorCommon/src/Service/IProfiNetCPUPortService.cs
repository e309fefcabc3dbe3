/*
 * Declares the port operations: an add that returns a string, an update by token, deletion of one
 * port or a list, and fetching of one port or a list, all keyed by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetCPUPortService
    {
        string AddPort(JToken param);
        void UpdatePort(JToken param);
        void DeletePort(string param);
        void DeletePortList(string param);
        JToken GetPort(string param);
        JArray GetPortList(string param);
    }
}
