/*
 * Adds, deletes and refreshes DP devices and passes the pack work for each device to the injected
 * pack service. For each device it builds a new parent group name, variable name and description
 * from the caller's values plus the device type and position. These go down with the device id, so
 * the packs and channels below are named after the device. Deleting a device removes its packs
 * before the device record. Each add or delete shows a translated progress message through the GUI
 * logger.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using TorvoLin;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP设备服务
    /// </summary>
    [AppService(
        Names = new string[] { "DataLinkDPDeviceService" },
        Types = new Type[] { typeof(IDataLinkDPDeviceService) }
    )]
    public class DataLinkDPDeviceServiceImpl : IDataLinkDPDeviceService
    {

        [AppResource]
        public IEventServerClient ServerClient = null;

        // Receives the per-device pack lists on add, delete and refresh.
        [AppResource("DataLinkDPChannelPackService")]
        public IDataLinkDPChannelPackService PackService = null;

        // The translated text is used as a String.Format pattern, with the device name as its only
        // argument.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI = null;

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        // Devices are added in array order. A null array throws, and an exception from AddDevice
        // stops the remaining devices.
        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray)
        {
            log.Debug("添加DP设备列表...");
            foreach (JToken deviceJToken in deviceJArray)
            {
                AddDevice(addDeviceListParam, deviceJToken);
            }
            log.Debug("添加完成");
        }

        // Returns the new device id, or null when the database add did not yield a string id; in
        // that case no packs are created.
        public string AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            string HMI_UI_DP_AddDPDeviceItem = LanguageHelper.Translate("${DP.Component.AddDPSlaveDeviceItem}");

            log.Debug("添加DP设备...");
            string parentId = addDeviceParam.Value<string>("ParentId");
            string parentIMBlockId = addDeviceParam.Value<string>("ParentIMBlockId");
            string parentQMBlockId = addDeviceParam.Value<string>("ParentQMBlockId");
            string parentGGroupName = addDeviceParam.Value<string>("ParentGGroupName");
            string parentGVariableName = addDeviceParam.Value<string>("ParentGVariableName");
            string parentDescription = addDeviceParam.Value<string>("ParentDescription");
            string deviceTemplateId = deviceJToken.Value<string>("Id");
            string deviceName = deviceJToken.Value<string>("Name");
            string deviceDeviceType = deviceJToken.Value<string>("DeviceType");
            string devicePosition = deviceJToken.Value<string>("Position");
            int deviceModuleCount = deviceJToken.Value<int>("ModuleCount");
            int deviceOrderNumber = deviceJToken.Value<int>("OrderNumber");
            string deviceDescription = deviceJToken.Value<string>("Description");
            // Example: group "G", variable "V", description "Line", DeviceType "ET200" and
            // Position "5" give "G_DP_ET200_5", "V_DP_5" and "Line DP(5)". FlushDevice builds the
            // same names, so the two must change together.
            string newParentGGroupName = parentGGroupName + "_DP_" + deviceDeviceType + "_" + devicePosition;
            string newParentGVariableName = parentGVariableName + "_DP_" + devicePosition;
            string newParentDescription = parentDescription + " DP(" + devicePosition + ")";

            // TF_CI720 devices get a fixed "CI720" group segment and no "_DP" in the variable
            // name. The example above becomes "G_DP_CI720_5" and "V_5", while the description
            // keeps "DP(5)".
            if (deviceDeviceType == "TF_CI720")
            {
                newParentGGroupName = parentGGroupName + "_DP_CI720_" + devicePosition;
                newParentGVariableName = parentGVariableName + "_" + devicePosition;
            }
            // The message is shown before the database call, so it also appears for a device whose
            // add then fails.
            LoggerGUI.ShowMessage(String.Format(HMI_UI_DP_AddDPDeviceItem, deviceName));

            log.Debug("调用数据库模块添加DP设备");
            string deviceId = null;
            JToken addDPDeviceJToken = new JObject();
            addDPDeviceJToken["ParentId"] = parentId;
            addDPDeviceJToken["Name"] = deviceName;
            addDPDeviceJToken["DeviceType"] = deviceDeviceType;
            // Position is stored as a number here but joined as text above. int.Parse throws
            // FormatException for a non-numeric position and ArgumentNullException when it is
            // missing, which aborts this device.
            addDPDeviceJToken["Position"] = int.Parse(devicePosition);
            addDPDeviceJToken["ModuleCount"] = deviceModuleCount;
            addDPDeviceJToken["OrderNumber"] = deviceOrderNumber;
            addDPDeviceJToken["Description"] = deviceDescription;

            ServerClient.CreateRequest("/DP/AddDevice", addDPDeviceJToken)
            .Success((deviceIdObject) =>
            {
                log.Debug("数据库模块成功添加DP设备");
                deviceId = deviceIdObject as string;
            })
            .Error((ex) =>
            {
                // Only logged; deviceId stays null and no packs are added under it.
                log.Error(ex, "数据库模块未能成功添加DP设备");
            })
            .Request();

            if (deviceId == null)
            {
                return null;
            }

            log.Debug("调用数据库模块获取DP扩展模块分组模板列表");
            JArray packJArray = null;

            // Pack templates are fetched by the device template id, while the new device id
            // becomes the packs' parent.
            ServerClient.CreateRequest("/DP/Template/GetPackList", deviceTemplateId)
            .Success((packListObject) =>
            {
                log.Debug("数据库模块成功获取DP扩展模块分组模板列表");
                packJArray = packListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取DP扩展模块分组模板列表");
            })
            .Request();

            if (packJArray != null && packJArray.Count > 0)
            {
                JToken addDPPackListJToken = new JObject();
                addDPPackListJToken["ParentId"] = deviceId;
                // The packs get the device-level names built above, not the caller's;
                // ParentIMBlockId and ParentQMBlockId pass through unchanged.
                addDPPackListJToken["DeviceType"] = deviceDeviceType;
                addDPPackListJToken["ParentIMBlockId"] = parentIMBlockId;
                addDPPackListJToken["ParentQMBlockId"] = parentQMBlockId;
                addDPPackListJToken["ParentGGroupName"] = newParentGGroupName;
                addDPPackListJToken["ParentGVariableName"] = newParentGVariableName;
                addDPPackListJToken["ParentDescription"] = newParentDescription;

                PackService.AddPackList(addDPPackListJToken, packJArray);
            }
            log.Debug("添加完成");
            return deviceId;
        }

        // param selects the devices to delete. A lookup error is logged and thrown from its
        // callback, while a null or empty reply deletes nothing.
        public void DeleteDeviceList(string param)
        {
            log.Debug("删除DP设备列表...");

            log.Debug("调用数据库模块获取需要删除的DP设备列表");
            JArray deviceJArray = null;

            ServerClient.CreateRequest("/DP/GetDeviceList", param)
            .Success((deviceListObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的DP设备列表");
                deviceJArray = deviceListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的DP设备列表");
                throw ex;
            })
            .Request();

            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach (JToken deviceJToken in deviceJArray)
                {
                    DeleteDevice(deviceJToken);
                }
            }
            log.Debug("删除完成");
        }

        // Name and Id are read from the stored device record. Packs under the device id are
        // deleted first, then the device itself. A device delete error is only logged, so a list
        // deletion goes on.
        public void DeleteDevice(JToken param)
        {
            string HMI_UI_DP_DeleteDPDeviceItem = LanguageHelper.Translate("${DP.Component.DeletingDPSlaveDeviceItem}");
            log.Debug("删除DP设备...");
            string deviceName = param.Value<string>("Name");
            LoggerGUI.ShowMessage(String.Format(HMI_UI_DP_DeleteDPDeviceItem, deviceName));

            string deviceId = param.Value<string>("Id");

            PackService.DeletePackList(deviceId);

            log.Debug("调用数据库模块删除DP设备");

            ServerClient.CreateRequest("/DP/DeleteDevice", deviceId)
            .Success((object _) =>
            {
                log.Debug("数据库模块成功删除DP设备");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除DP设备");
            })
            .Request();

            log.Debug("删除完成");
        }

        // Same ordering and null-array rule as AddDeviceList.
        public void FlushDeviceList(JToken flushDeviceListParam, JArray deviceJArray)
        {
            log.Debug("刷新DP设备列表...");
            foreach (JToken deviceJToken in deviceJArray)
            {
                FlushDevice(flushDeviceListParam, deviceJToken);
            }
            log.Debug("刷新完成");
        }

        // Rebuilds the device-level names exactly as AddDevice does, reading Position as text, and
        // passes them with the stored device id to the pack refresh. The device record itself is
        // not updated. Packs are looked up by the device id here, unlike AddDevice, which uses the
        // template id.
        public void FlushDevice(JToken flushDeviceParam, JToken deviceJToken)
        {
            log.Debug("刷新DP设备...");
            string parentGGroupName = flushDeviceParam.Value<string>("ParentGGroupName");
            string parentGVariableName = flushDeviceParam.Value<string>("ParentGVariableName");
            string parentDescription = flushDeviceParam.Value<string>("ParentDescription");
            string id = deviceJToken.Value<string>("Id");
            string deviceType = deviceJToken.Value<string>("DeviceType");
            string position = deviceJToken.Value<string>("Position");
            string newParentGGroupName = parentGGroupName + "_DP_" + deviceType + "_" + position;
            string newParentGVariableName = parentGVariableName + "_DP_" + position;
            string newParentDescription = parentDescription + " DP(" + position + ")";

            if (deviceType == "TF_CI720")
            {
                newParentGGroupName = parentGGroupName + "_DP_CI720_" + position;
                newParentGVariableName = parentGVariableName + "_" + position;
            }

            log.Debug("调用数据库模块获取DP扩展模块分组列表");
            JArray packJArray = null;

            ServerClient.CreateRequest("/DP/GetPackList", id)
            .Success((packListObject) =>
            {
                log.Debug("数据库模块成功获取DP扩展模块分组列表");
                packJArray = packListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取DP扩展模块分组列表");
            })
            .Request();

            if (packJArray != null && packJArray.Count > 0)
            {
                JToken flushDPPackListJToken = new JObject();
                flushDPPackListJToken["ParentId"] = id;
                flushDPPackListJToken["DeviceType"] = deviceType;
                flushDPPackListJToken["ParentGGroupName"] = newParentGGroupName;
                flushDPPackListJToken["ParentGVariableName"] = newParentGVariableName;
                flushDPPackListJToken["ParentDescription"] = newParentDescription;

                PackService.FlushPackList(flushDPPackListJToken, packJArray);
            }
            log.Debug("刷新完成");
        }
    }
}
