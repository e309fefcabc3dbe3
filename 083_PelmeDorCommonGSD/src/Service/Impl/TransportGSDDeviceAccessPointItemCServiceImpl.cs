/*
 * Builds the view list of GSD device access point items. GetDeviceList takes the raw list from
 * DeviceBService and converts each entry through DeviceAService, dropping entries that convert to
 * null. It passes the rest to the device pojo factory and returns the pojo's view when that view
 * is a JSON array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.GSD.Pojo.Impl;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDDeviceAccessPointItemCService", Type = typeof(ITransportGSDDeviceAccessPointItemCService))]
    public class TransportGSDDeviceAccessPointItemCServiceImpl : ITransportGSDDeviceAccessPointItemCService
    {
        [AppResource("TransportGSDDeviceAccessPointItemAService")]
        public ITransportGSDDeviceAccessPointItemAService DeviceAService;

        [AppResource("TransportGSDDeviceAccessPointItemBService")]
        public ITransportGSDDeviceAccessPointItemBService DeviceBService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取GSD设备接入点项列表
        /// </summary>
        /// <returns>GSD设备接入点项列表（JSON数据）</returns>
        public JArray GetDeviceList()
        {
            log.Debug("获取GSD设备接入点项列表...");

            // Stays null, not an empty array, when the source list is empty, no entry converts,
            // the factory returns null or the view is not a JArray.
            JArray deviceList = null;

            JArray deviceJList = DeviceBService.GetDeviceList();
            if (deviceJList != null && deviceJList.Count >= 1)
            {
                JArray gsdDeviceJList = new JArray();

                foreach (JToken deviceJToken in deviceJList)
                {
                    JToken gsdDeviceJToken = DeviceAService.GetDevice(deviceJToken);
                    if (gsdDeviceJToken != null)
                    {
                        gsdDeviceJList.Add(gsdDeviceJToken);
                    }
                }

                if (gsdDeviceJList.Count >= 1)
                {
                    // The factory receives the whole converted list at once, not item by item.
                    var gsdDevicePojo = new GSDDevicePojoFactoryImpl().Generate(gsdDeviceJList);
                    if (gsdDevicePojo != null)
                    {
                        deviceList = gsdDevicePojo.ToView() as JArray;
                    }
                }
            }

            log.Debug("获取完成");

            return deviceList;
        }
    }
}
