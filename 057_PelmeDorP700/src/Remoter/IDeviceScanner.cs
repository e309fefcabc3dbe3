/*
 * Contract to run a device scan and list found CPUs and slaves.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface IDeviceScanner
    {
        void ScanDevice(JToken param);
        JArray GetCPUList();
        JArray GetSlaveDeviceList();
    }
}
