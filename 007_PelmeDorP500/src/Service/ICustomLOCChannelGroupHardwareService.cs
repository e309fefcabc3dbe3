/*
 * Declares the LOC group-list read, returning a JSON array for a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICustomLOCChannelGroupHardwareService
    {
        JArray GetGroupList(string param);
    }
}
