/*
 * Declares the COM port operations that COMPortController forwards one for one. AddPort returns a
 * string, lookups return JSON, updates take JSON tokens, and list deletion takes a single string.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface ICOMPortService
    {
        string AddPort(JToken param);

        void UpdatePort(JToken param);

        void UpdateEnable(JToken param);

        void DeletePortList(string param);

        JToken GetPort(string param);

        JToken GetPortByType(JToken param);

        JArray GetPortList(string param);
    }
}
