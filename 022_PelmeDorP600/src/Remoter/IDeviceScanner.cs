/*
 * Declares a device scan driven by JSON parameters and two parameterless queries that return lists
 * of CPUs and of slave devices as JSON arrays.
 */
namespace PelmeDor.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IDeviceScanner
    {
        void ScanDevice(JToken param);

        JArray GetCPUList();

        JArray GetSlaveDeviceList();
    }
}
