/*
 * Declares a single-device lookup by string whose signature matches the business contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetSlaveDeviceCService
    {
        JToken GetDevice(string param);
    }
}
