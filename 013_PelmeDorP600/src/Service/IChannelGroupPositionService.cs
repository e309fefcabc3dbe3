/*
 * Declares a position list query returning a JArray for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelGroupPositionService
    {
        JArray GetPositionList(string param);
    }
}
