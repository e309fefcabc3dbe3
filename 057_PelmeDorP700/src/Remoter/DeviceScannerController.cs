/*
 * Routes requests under /Remoter to the injected DeviceScanner and DeviceRemoter, each method
 * passing its parameter straight through and returning the result unchanged. ResourceTreeNode's
 * /Remoter/ScanDevice and /Remoter/DeviceScanner/GetCPUList requests match these paths.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    [AppController("/Remoter")]
    public class DeviceScannerController
    {
        [AppResource("DeviceScanner")]
        public IDeviceScanner DeviceScanner;

        [AppResource("DeviceRemoter")]
        public IDeviceRemoter DeviceRemoter;

        /// <summary>
        /// 扫描设备列表
        /// </summary>
        [AppUri("ScanDevice")]
        public void ScanDevice([AppParameter] JToken param)
        {
            // The JSON is forwarded as is; ResourceTreeNode sends NetworkCardId and ShowUI in it,
            // with ShowUI false for its silent scan and true for the menu scan.
            DeviceScanner.ScanDevice(param);
        }

        /// <summary>
        /// 获取控制器列表
        /// </summary>
        [AppUri("DeviceScanner/GetCPUList")]
        public JArray GetCPUList()
        {
            return DeviceScanner.GetCPUList();
        }

        /// <summary>
        /// 获取从站设备列表
        /// </summary>
        [AppUri("DeviceScanner/GetSlaveDeviceList")]
        public JArray GetSlaveDeviceList()
        {
            return DeviceScanner.GetSlaveDeviceList();
        }

        /// <summary>
        /// 获取设备对象
        /// </summary>
        [AppUri("Device/GetDevice")]
        public JToken GetDevice([AppParameter] JToken param)
        {
            return DeviceRemoter.GetDevice(param);
        }
    }
}
