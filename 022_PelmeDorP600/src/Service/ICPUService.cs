/*
 * Declares the CPU device operations behind CPUController. Adding returns a string, updates take
 * JSON, and deletion and lookup take a string.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface ICPUService
    {
        string AddDevice(JToken param);

        void UpdateDevice(JToken param);

        void UpdateIPAddress(JToken param);

        void DeleteDevice(string param);

        JToken GetDevice(string param);
    }
}
