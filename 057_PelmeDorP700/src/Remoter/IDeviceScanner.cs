using Newtonsoft.Json.Linq;
using PelmeDor.Common.Global.Local;
using PelmeDor.P700.CPU.Local;
using PelmeDor.P700.MBS.Local;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// Scans for devices, then lists the CPUs and slave devices it found.
    /// </summary>
    public interface IDeviceScanner
    {
        void ScanDevice(JToken param);
        JArray GetCPUList();
        JArray GetSlaveDeviceList();
    }
}
