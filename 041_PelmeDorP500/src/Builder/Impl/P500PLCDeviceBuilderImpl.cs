/*
 * Assembles the device list for the P500 PLC view by asking the event server for two lists with
 * the same parameter: PLC devices from /PLC/GetDeviceList and ModbusRTU devices from
 * /View/ModbusRTU/GetDeviceListByParentId. Both lists are appended into one array, PLC devices
 * first. GetDeviceList then numbers every merged entry and passes it to GetDevice. GetDevice
 * copies the shared settings and, by brand, attaches either Modbus storage areas from AreaBuilder
 * or variable groups from GroupService. Request failures are only logged, so a failed source adds
 * no devices.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Builder;

namespace PelmeDor.P500.Builder.Impl
{
    [AppService(Name = "P500PLCDeviceBuilder", Type = typeof(IP500PLCDeviceBuilder))]
    public class P500PLCDeviceBuilderImpl : IP500PLCDeviceBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Event bus client used for both list queries in GetDeviceList.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Supplies the VariableGroupList for devices whose brand is not Modbus, looked up by
        /// device Id.
        /// </summary>
        [AppResource("PLCVariableGroupBuilder")]
        public IPLCVariableGroupBuilder GroupService;

        /// <summary>
        /// Supplies the GroupList of storage areas for Modbus devices, looked up by device Id.
        /// </summary>
        [AppResource("ModBusStorageAreaBuilder")]
        public IModBusStorageAreaBuilder AreaBuilder;

        #region IP500PLCDeviceBuilder接口实现
        public JArray GetDeviceList(string param)
        {
            log.Debug("获取ModbusRTU设备列表...");

            JArray resultDeviceArray = null;

            // Shared by both Success callbacks, so entries land here in the order the callbacks
            // run; the merge loop below reads it after both Request calls have returned.
            JArray deviceJArray = new JArray();

            log.Debug("调用数据库模块获取PLC设备列表");
            ServerClient.CreateRequest("/PLC/GetDeviceList", param).
                Success((object deviceListObject) => {
                    log.Debug("数据库模块成功获取PLC设备列表");

                    JArray deviceArray = deviceListObject as JArray;
                    // A response that is not a JArray, or is empty, adds nothing.
                    if (deviceArray != null && deviceArray.Count > 0)
                    {
                        foreach (JToken deviceView in deviceArray)
                        {
                            deviceJArray.Add(deviceView);
                        }
                    }
                }).
                Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PLC设备列表");
                }).
                Request();

            log.Debug("调用数据库模块获取ModbusRTU设备列表");
            ServerClient.CreateRequest("/View/ModbusRTU/GetDeviceListByParentId", param).
                Success((object deviceListObject) => {
                    log.Debug("数据库模块成功获取ModbusRTU设备列表");

                    JArray deviceArray = deviceListObject as JArray;
                    if (deviceArray != null && deviceArray.Count > 0)
                    {
                        foreach (JToken deviceView in deviceArray)
                        {
                            deviceJArray.Add(deviceView);
                        }
                    }
                }).
                Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取ModbusRTU设备列表");
                }).
                Request();


            // deviceJArray is created above and never null, so only the count matters here.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                resultDeviceArray = new JArray();

                int orderNumber = 0;
                foreach (JToken deviceView in deviceJArray)
                {
                    // Numbers overwrite any OrderNumber sent by the server and run across both
                    // sources: two PLC devices and one ModbusRTU device get 0, 1 and 2. The
                    // received token is changed in place before GetDevice copies the value.
                    deviceView["OrderNumber"] = orderNumber; // 设置视图中的序号
                    orderNumber++;
                    JToken resultDevice = GetDevice(deviceView);
                    if (resultDevice != null)
                    {
                        resultDeviceArray.Add(resultDevice);
                    }
                }
            }

            log.Debug("获取完成");

            // An empty result is returned as null rather than an empty array, so callers must
            // check for null.
            if (resultDeviceArray != null && resultDeviceArray.Count > 0)
            {
                return resultDeviceArray;
            }
            return null;
        }

        public JToken GetDevice(JToken param)
        {
            log.Debug("获取ModbusRTU设备...");

            // Missing keys yield null for the strings and false or 0 for Changed and OrderNumber.
            string id = param.Value<string>("Id");
            string name = param.Value<string>("Name");
            string brand = param.Value<string>("Brand");
            string slaveId = param.Value<string>("SlaveId");
            string timeout = param.Value<string>("Timeout");
            string interval = param.Value<string>("Interval");
            string scanRate = param.Value<string>("ScanRate");
            bool changed = param.Value<bool>("Changed");
            int orderNumber = param.Value<int>("OrderNumber");

            // Id and Brand only steer the lookups below; neither is copied into the result.
            JToken deviceResult = new JObject();
            deviceResult["Name"] = name;
            deviceResult["SlaveId"] = slaveId;
            deviceResult["Timeout"] = timeout;
            deviceResult["Interval"] = interval;
            deviceResult["ScanRate"] = scanRate;
            deviceResult["Changed"] = changed;
            deviceResult["OrderNumber"] = orderNumber;

            // Only the exact string Modbus takes this branch; Siemens, Mitsubishi, a missing Brand
            // or any other value goes to the variable-group branch.
            if (brand == P500PLCDeviceBrandEnum.Modbus)
            {
                deviceResult["Byte16Order"] = param.Value<string>("Byte16Order");
                deviceResult["Byte32Order"] = param.Value<string>("Byte32Order");
                deviceResult["Byte64Order"] = param.Value<string>("Byte64Order");
                deviceResult["StringOrder"] = param.Value<string>("StringOrder");
                deviceResult["StringEncode"] = param.Value<string>("StringEncode");
                deviceResult["WriteSingleCoilCode"] = param.Value<string>("WriteSingleCoilCode");
                deviceResult["WriteSingleHoldCode"] = param.Value<string>("WriteSingleHoldCode");

                JArray areaArray = AreaBuilder.GetAreaList(id);
                // Count and GroupList are set only when at least one area exists, so a device with
                // none has neither key.
                if (areaArray != null && areaArray.Count > 0)
                {
                    deviceResult["Count"] = areaArray.Count;
                    deviceResult["GroupList"] = areaArray;
                }
            } 
            else
            {
                JArray groupArray = GroupService.GetGroupList(id);
                // Same rule as the Modbus branch: with no groups, neither Count nor
                // VariableGroupList is set.
                if (groupArray != null && groupArray.Count > 0)
                {
                    deviceResult["Count"] = groupArray.Count;
                    deviceResult["VariableGroupList"] = groupArray;
                }
            }

            log.Debug("获取完成");

            return deviceResult;
        }
        #endregion
    }
}
