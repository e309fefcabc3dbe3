/*
 * Declares one lookup that returns a device as JSON, given a string.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;
    public interface IPresentationCPUABusinessService
    {
        JToken GetDevice(string param);
    }
}
