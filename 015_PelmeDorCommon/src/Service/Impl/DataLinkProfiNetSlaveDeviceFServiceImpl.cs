/*
 * Adds a list of PROFINET slave devices by calling the injected DeviceEService's AddDevice once
 * per array element, with the same addDeviceListParam each time.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDeviceFService), Name = "DataLinkProfiNetSlaveDeviceFService")]
    public class DataLinkProfiNetSlaveDeviceFServiceImpl : IDataLinkProfiNetSlaveDeviceFService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The name matches the E implementation's AppService registration, so every element goes
        /// through its FileId lookup.
        /// </summary>
        [AppResource("DataLinkProfiNetSlaveDeviceEService")]
        public IDataLinkProfiNetSlaveDeviceEService DeviceService;

        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray)
        {
            log.Debug("添加PROFINET从站设备列表...");
            // A null or empty array adds nothing; only the two log lines run.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach (JToken deviceJToken in deviceJArray)
                {
                    // The returned device id is discarded, so a null id from a failed add goes
                    // unnoticed and the loop moves on.
                    DeviceService.AddDevice(addDeviceListParam, deviceJToken);
                }
            }
            log.Debug("添加完成");
        }
    }
}
