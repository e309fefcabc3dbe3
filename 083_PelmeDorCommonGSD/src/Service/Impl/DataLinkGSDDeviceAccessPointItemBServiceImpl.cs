/*
 * Deletes device access point items and their module info through the event server.
 * DeleteDeviceList fetches the items matching param from "/GSD/GetDeviceList" and passes each
 * element to DeleteDevice. DeleteDevice removes the module info whose parent is the item's Id,
 * then posts that Id to "/GSD/DeleteDevice". Errors from either request are logged by their Error
 * callbacks.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDDeviceAccessPointItemBService", Type = typeof(IDataLinkGSDDeviceAccessPointItemBService))]
    public class DataLinkGSDDeviceAccessPointItemBServiceImpl : IDataLinkGSDDeviceAccessPointItemBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkGSDModuleInfoBService")]
        public IDataLinkGSDModuleInfoBService ModuleInfoService;

        public void DeleteDeviceList(string param)
        {
            log.Debug("删除GSD设备接入点项列表...");
            {
                log.Debug("调用数据库模块获取需要删除的GSD设备接入点项列表");
                // Left null when the query fails or returns something other than a JArray; then
                // the loop below is skipped.
                var deviceJArray = null as JArray;
                ServerClient.CreateRequest("/GSD/GetDeviceList", param).
                    Success(delegate (dynamic deviceListObject)
                    {
                        log.Debug("数据库模块成功获取需要删除的GSD设备接入点项列表");
                        deviceJArray = deviceListObject as JArray;
                    }).
                    Error(delegate (System.Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的GSD设备接入点项列表");
                    }).
                    Request();
                if (deviceJArray != null && deviceJArray.Count > 0)
                    foreach (var deviceJToken in deviceJArray)
                        DeleteDevice(deviceJToken);
            }
            log.Debug("删除完成");
        }

        public void DeleteDevice(JToken param)
        {
            log.Debug("删除GSD设备接入点项...");
            var id = param.Value<string>("Id");
            // Module info is removed before the item, keyed by the item's Id. It is removed even
            // if the item deletion then fails.
            ModuleInfoService.DeleteInfoParentId(id);
            log.Debug("调用数据库模块删除GSD设备接入项");
            ServerClient.CreateRequest("/GSD/DeleteDevice", id).
                Success(delegate (dynamic _)
                {
                    log.Debug("数据库模块成功删除GSD设备接入项");
                }).
                Error(delegate (System.Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功删除GSD设备接入项");
                }).
                Request();
            log.Debug("删除完成");
        }
    }
}
