/*
 * Declares the CPU group-list read, returning a JSON array for a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICustomCPUChannelGroupHardwareService
    {
        JArray GetGroupList(string param);
    }
}
