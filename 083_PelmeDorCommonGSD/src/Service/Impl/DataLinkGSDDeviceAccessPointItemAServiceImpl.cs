/*
 * Adds device access point items and their module info through the event server. AddDeviceList
 * numbers the items in array order, writing each position into the element's OrderNumber, then
 * passes the element to AddDevice with the shared ParentId and FileId. AddDevice posts the item's
 * fields to "/GSD/AddDevice" and takes the new id from the Success callback. When an id came back
 * and the element carries a ModuleInfo object, it hands that object to the module info service
 * with the new id as parent.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDDeviceAccessPointItemAService", Type = typeof(IDataLinkGSDDeviceAccessPointItemAService))]
    public class DataLinkGSDDeviceAccessPointItemAServiceImpl : IDataLinkGSDDeviceAccessPointItemAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkGSDModuleInfoAService")]
        public IDataLinkGSDModuleInfoAService ModuleInfoService;

        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray)
        {
            log.Debug("添加GSD设备接入点项列表...");
            // Positions start at 0, so a three-element array gets OrderNumber 0, 1 and 2. The
            // number is written into the caller's own tokens and replaces any OrderNumber they
            // already held.
            var num = 0;
            foreach (var deviceJToken in deviceJArray)
            {
                deviceJToken["OrderNumber"] = num;
                AddDevice(addDeviceListParam, deviceJToken);
                num++;
            }
            log.Debug("添加完成");
        }

        public void AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            log.Debug("添加GSD设备接入点项...");
            {
                var parentId = addDeviceParam.Value<string>("ParentId");
                var fileId = addDeviceParam.Value<string>("FileId");
                var gsdId = deviceJToken.Value<string>("GSDId");
                var moduleIdentNumber = deviceJToken.Value<string>("ModuleIdentNumber");
                var pnioVersion = deviceJToken.Value<string>("PNIOVersion");
                var physicalSlots = deviceJToken.Value<string>("PhysicalSlots");
                var dnsCompatibleName = deviceJToken.Value<string>("DNSCompatibleName");
                var fixedInSlots = deviceJToken.Value<string>("FixedInSlots");
                var orderNumber = deviceJToken.Value<int>("OrderNumber");
                // ModuleInfo is not posted with the item. It is stored separately once the item's
                // id is known.
                var moduleInfoJObject = deviceJToken["ModuleInfo"];
                log.Debug("调用数据库模块添加GSD设备接入点项");
                // Stays null unless the Success callback delivers a string id.
                var deviceId = null as string;
                JToken postJToken = new JObject();
                postJToken["ParentId"] = parentId;
                postJToken["GSDId"] = gsdId;
                postJToken["ModuleIdentNumber"] = moduleIdentNumber;
                postJToken["PNIOVersion"] = pnioVersion;
                postJToken["PhysicalSlots"] = physicalSlots;
                postJToken["DNSCompatibleName"] = dnsCompatibleName;
                postJToken["FixedInSlots"] = fixedInSlots;
                postJToken["OrderNumber"] = orderNumber;
                ServerClient.CreateRequest("/GSD/AddDevice", postJToken).
                    Success(delegate (dynamic deviceIdObject)
                    {
                        log.Debug("数据库模块成功添加GSD设备接入点项");
                        deviceId = deviceIdObject as string;
                    }).
                    Error(delegate (System.Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功添加GSD设备接入点项");
                    }).
                    Request();
                // Without an id the module info is skipped, since it would have no parent. With an
                // id but no ModuleInfo, nothing more is stored.
                if (string.IsNullOrEmpty(deviceId))
                {
                    log.Error("无法添加GSD设备接入点项");
                }
                else if (moduleInfoJObject != null)
                {
                    JToken addModuleInfoJToken = new JObject();
                    // FileId goes only to the module info; the item post above does not include
                    // it.
                    addModuleInfoJToken["ParentId"] = deviceId;
                    addModuleInfoJToken["FileId"] = fileId;
                    ModuleInfoService.AddInfo(addModuleInfoJToken, moduleInfoJObject);
                }
            }
            log.Debug("添加完成");
        }
    }
}
