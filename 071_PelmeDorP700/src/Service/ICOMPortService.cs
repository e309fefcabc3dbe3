/*
 * Declares adding and updating a COM port, where adding returns a string, and reading ports by
 * string key, by type token, or as a list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// COM口服务。
    /// </summary>
    public interface ICOMPortService
    {
        string AddPort(JToken param);
        void UpdatePort(JToken param);

        JToken GetPort(string param);
        JToken GetPortByType(JToken param);
        JArray GetPortList(string param);
    }
}
