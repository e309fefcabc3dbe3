/*
 * Contract combining a JToken-driven void scan with two parameterless JArray list getters.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Remoter
{
    public interface IDeviceScanner
    {
        void ScanDevice(JToken param);
        JArray GetControllerDeviceList();
        JArray GetSlaveDeviceList();
    }
}
