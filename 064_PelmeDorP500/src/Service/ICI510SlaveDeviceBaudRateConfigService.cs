/*
 * Contract with a single parameterless method returning a baud-rate JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICI510SlaveDeviceBaudRateConfigService
    {
        JArray GetBaudRateList();
    }
}
