/*
 * Declares a module list query returning a JArray for a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelGroupViewService
    {
        JArray GetModuleList(string param);
    }
}
