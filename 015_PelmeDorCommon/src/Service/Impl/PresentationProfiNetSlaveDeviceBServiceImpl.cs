/*
 * Returns the PROFINET slave device list for display. The raw rows come from
 * /View/ProfiNet/Slave/GetDeviceList, and each row is enriched through the injected
 * PresentationProfiNetSlaveDeviceAService, whose GetDevice adds GSD fields. An empty result of any
 * kind is reported as null, not as an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IPresentationProfiNetSlaveDeviceBService), Name = "PresentationProfiNetSlaveDeviceBService")]
    public class PresentationProfiNetSlaveDeviceBServiceImpl : IPresentationProfiNetSlaveDeviceBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// The name matches the A presentation service's registration, so each row gets its GSD
        /// enrichment.
        /// </summary>
        [AppResource("PresentationProfiNetSlaveDeviceAService")]
        public IPresentationProfiNetSlaveDeviceAService DeviceService;

        public JArray GetDeviceList(string param)
        {
            log.Debug("获取PROFINET从站设备列表...");
            JArray deviceJArray = null;
            do
            {
                log.Debug("调用数据库模块获取PROFINET从站设备列表");
                JArray ret = null;
                ServerClient.CreateRequest("/View/ProfiNet/Slave/GetDeviceList", param)
                    .Success((object deviceListObject) =>
                    {
                        log.Debug("数据库模块成功获取PROFINET从站设备列表");
                        ret = deviceListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET从站设备列表");
                    })
                    .Request();
                // A failed request and an empty list both leave deviceJArray null and jump to the
                // closing log line.
                if (ret == null)
                {
                    break;
                }

                if (ret.Count < 1)
                {
                    break;
                }

                // The output array is built separately, so the fetched rows stay as the view
                // returned them.
                deviceJArray = new JArray();
                foreach (JToken deviceJToken in ret)
                {
                    // A null result is skipped instead of being added, so the output can be
                    // shorter than the fetched list.
                    JToken itemJToken = DeviceService.GetDevice(deviceJToken);
                    if (itemJToken != null)
                    {
                        deviceJArray.Add(itemJToken);
                    }
                }
            } while (false);
            log.Debug("获取完成");
            // Callers must treat null as "no devices". For example, an empty fetched list gives
            // null, as does a request failure.
            return ((deviceJArray != null && deviceJArray.Count > 0) ? deviceJArray : null);
        }
    }
}
