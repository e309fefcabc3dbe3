/*
 * Declares one call that returns the baud rate choices as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSBaudRateConfigService
    {
        JArray GetBaudRateList();
    }
}
