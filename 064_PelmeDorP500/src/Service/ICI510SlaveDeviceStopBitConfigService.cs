/*
 * Contract with one parameterless method returning a stop-bit JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICI510SlaveDeviceStopBitConfigService
    {
        JArray GetStopBitList();
    }
}
