/*
 * Declares CPU hardware lookups: every device as a JSON array, or a single device found by name.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface ICPUHardwareReader
    {
        JArray GetDeviceList();

        JToken GetDeviceByName(string param);
    }
}
