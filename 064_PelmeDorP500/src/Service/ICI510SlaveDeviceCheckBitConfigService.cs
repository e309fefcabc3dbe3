/*
 * Contract with one parameterless method returning a check-bit JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICI510SlaveDeviceCheckBitConfigService
    {
        JArray GetCheckBitList();
    }
}
