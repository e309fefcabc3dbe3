/*
 * Returns the GSD device access point item list from the "/View/GSD/GetDeviceList" request, which
 * is sent without a parameter. The array is taken from the Success callback. A failed request, a
 * result that is not a JArray and an empty array all give null, so callers receive either null or
 * a non-empty array.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDDeviceAccessPointItemBService", Type = typeof(ITransportGSDDeviceAccessPointItemBService))]
    public class TransportGSDDeviceAccessPointItemBServiceImpl : ITransportGSDDeviceAccessPointItemBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetDeviceList()
        {
            log.Debug("获取GSD设备接入点项列表...");
            var deviceJArray = null as JArray;
            log.Debug("调用数据库模块获取GSD设备接入点项列表");
            ServerClient.CreateRequest("/View/GSD/GetDeviceList").
                Success(delegate (dynamic deviceListObject)
                {
                    log.Debug("数据库模块成功获取GSD设备接入点项列表");
                    deviceJArray = deviceListObject as JArray;
                }).
                Error(delegate (System.Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取GSD设备接入点项列表");
                }).
                Request();
            log.Debug("获取完成");
            // For example, a result of [] returns null, the same as a failed request.
            if (deviceJArray != null && deviceJArray.Count > 0)
                return deviceJArray;
            return null;
        }
    }
}
