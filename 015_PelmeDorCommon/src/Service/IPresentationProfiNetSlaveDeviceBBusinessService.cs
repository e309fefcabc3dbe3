/*
 * Declares a lookup that returns a JSON array of devices for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetSlaveDeviceBBusinessService
    {
        JArray GetDeviceList(string param);
    }
}
