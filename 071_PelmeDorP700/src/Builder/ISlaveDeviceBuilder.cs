/*
 * Contract returning a JSON array of slave devices for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface ISlaveDeviceBuilder
    {
        JArray GetDeviceList(string param);
    }
}
