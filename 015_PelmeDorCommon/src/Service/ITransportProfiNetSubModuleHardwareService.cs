/*
 * Maps a string argument to a single JToken through one lookup.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSubModuleHardwareService
    {
        JToken GetModule(string param);
    }
}
