/*
 * Declares fetching a single device token from a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetSlaveDeviceCBusinessService
    {
        JToken GetDevice(string param);
    }
}
