/*
 * Declares a parameterless query returning the group list as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupBHardwareService
    {
        JArray GetGroupList();
    }
}
