/*
 * Maps a string argument to a JToken through one lookup method.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetModuleHardwareService
    {
        JToken GetModule(string param);
    }
}
