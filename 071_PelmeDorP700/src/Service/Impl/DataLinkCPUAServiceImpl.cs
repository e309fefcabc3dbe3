/*
 * Creates a controller device and the records that hang under it from one parameter object. AddCPU
 * first stores the device record through the bus and takes the new id from the reply. That id is
 * then passed as ParentId or DeviceId to the system variable, port, memory, MBS, DP config and
 * slave services in a fixed order, and the controller IP is sent last. AddETHList and AddCOMList
 * walk their arrays and send one bus request per port through AddETH and AddCOM, which fill in
 * default names and serial settings. Each Error callback here throws a wrapped exception, and the
 * later steps do not run after it.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO.Ports;
using TorvoLin;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 数据链下控制器服务A
    /// </summary>
    [AppService(
            Name = "DataLinkCPUAService",
            Type = typeof(IDataLinkCPUAService)
        )]
    public class DataLinkCPUAServiceImpl : IDataLinkCPUAService
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bus client for every module request in this class; each request path is sent with a
        /// payload and answered through the Success or Error callback attached to it.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// In AddCPU this receives the new device id under the DeviceId key, not ParentId.
        /// </summary>
        [AppResource("DataLinkCPUMemoryHelper")]
        public IDataLinkCPUMemoryHelper MemoryHelper;

        [AppResource("SessionSystemVariableAService")]
        public PelmeDor.Common.Service.ISessionSystemVariableAService SystemVariableService;

        [AppResource("DataLinkMBSDService")]
        public PelmeDor.Common.Service.IDataLinkMBSDService MBSService;

        [AppResource("DataLinkProfiNetCPUAService")]
        public PelmeDor.Common.Service.IDataLinkProfiNetCPUAService ProfiNetCPUService;

        [AppResource("DataLinkDPTemplateConfigService")]
        public PelmeDor.Common.Service.IDataLinkDPTemplateConfigService DPConfigService;

        [AppResource("DataLinkSlaveDeviceService")]
        public IDataLinkSlaveDeviceService SlaveService;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Shows the translated progress messages to the user while AddCPU runs.
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        /// <summary>
        /// 添加控制器设备
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AddCPU(JToken param)
        {
            // The three progress texts are translated up front: msg1 is shown at once, msg2 before
            // the network ports and msg3 before the serial ports.
            string msg1 = LanguageHelper.Translate("${P700.Component.CPU.AddCPU}");
            string msg2 = LanguageHelper.Translate("${P700.Component.CPU.AddNetworkPort}");
            string msg3 = LanguageHelper.Translate("${P700.Component.CPU.AddCOMPort}");
            log.Debug("添加控制器设备...");
            LoggerGUI.ShowMessage(msg1);
            // Through Value<T>, missing string fields read as null and missing bool fields as
            // false. SubNetMask, Gateway and PNName are not stored in the device record; they only
            // reach the ProfiNet step further down.
            string name = param.Value<string>("Name");
            string pnName = param.Value<string>("PNName");
            string deviceIPAddress = param.Value<string>("IPAddress");
            string deviceSubNetMask = param.Value<string>("SubNetMask");
            string deviceGateway = param.Value<string>("Gateway");
            string deviceType = param.Value<string>("DeviceType");
            bool redundance = param.Value<bool>("Redundance");
            string description = param.Value<string>("Description");
            bool opcuaEnable = param.Value<bool>("OPCUAEnable");
            string opcuaPort = param.Value<string>("OPCUAPort");
            // The as-casts give null when a list is absent or not an array. ETHList and COMList
            // are iterated later without a null check, so both must be present as arrays.
            JArray ethJArray = param["ETHList"] as JArray;
            JArray comJArray = param["COMList"] as JArray;
            JToken mbsJToken = param["MBS"];
            JToken profiNetJToken = param["ProfiNet"];
            JArray deviceJArray = param["SlaveList"] as JArray;
            log.Debug("调用数据库模块添加控制器设备");
            string deviceId = null;
            // Device record sent to the database module: Category is fixed to P700 and Status to
            // 1, and the remaining fields are copied from the request.
            JToken deviceJToken = new JObject();
            deviceJToken["Name"] = name;
            deviceJToken["Category"] = "P700";
            deviceJToken["DeviceType"] = deviceType;
            deviceJToken["Redundance"] = redundance;
            deviceJToken["OPCUAEnable"] = opcuaEnable;
            deviceJToken["OPCUAPort"] = opcuaPort;
            deviceJToken["IPAddress"] = deviceIPAddress;
            deviceJToken["Status"] = 1;
            deviceJToken["Description"] = description;
            ServerClient.CreateRequest("/CPU/AddCPU", deviceJToken)
                .Success(deviceIdObject =>
                {
                    log.Debug("数据库模块成功添加控制器设备");
                    // deviceId is set only here. If the reply is not a string, it stays null and
                    // every later step gets a null ParentId or DeviceId.
                    deviceId = deviceIdObject as string;
                })
                .Error(ex =>
                {
                    throw new Exception("数据库模块未能成功添加控制器设备", ex);
                })
                .Request();
            // System variables are added before the ports, keyed by the new device id.
            JToken result = new JObject();
            result["ParentId"] = deviceId;
            SystemVariableService.AddVariableList(result);
            log.Debug("添加网络端口列表");
            LoggerGUI.ShowMessage(msg2);
            JToken ethJToken = new JObject();
            ethJToken["ParentId"] = deviceId;
            AddETHList(ethJToken, ethJArray);
            log.Debug("添加串行端口列表");
            LoggerGUI.ShowMessage(msg3);
            JToken comJToken = new JObject();
            comJToken["ParentId"] = deviceId;
            AddCOMList(comJToken, comJArray);
            // Memory is allocated after both port lists are stored, keyed by DeviceId rather than
            // ParentId.
            JToken memoryJToken = new JObject();
            memoryJToken["DeviceId"] = deviceId;
            MemoryHelper.AllocMemory(memoryJToken);
            JToken mbsParamJToken = new JObject();
            mbsParamJToken["ParentId"] = deviceId;
            MBSService.AddMBS(mbsParamJToken, mbsJToken);
            // The ProfiNet configuration is built from request fields only; this service is not
            // given the new device id.
            JToken devicePNJToken = new JObject();
            devicePNJToken["DeviceType"] = deviceType;
            devicePNJToken["PNName"] = pnName;
            devicePNJToken["IPAddress"] = deviceIPAddress;
            devicePNJToken["SubNetMask"] = deviceSubNetMask;
            devicePNJToken["Gateway"] = deviceGateway;
            ProfiNetCPUService.AddCPU(devicePNJToken, profiNetJToken);
            // The DP config scan runs after the MBS and ProfiNet steps and before the slave list
            // is added, with the bare device id as its argument.
            DPConfigService.ScanConfigList(deviceId);
            JToken deviceListJToken = new JObject();
            deviceListJToken["ParentId"] = deviceId;
            SlaveService.AddDeviceList(deviceListJToken, deviceJArray);
            // The IP update is sent only for a non-null, non-empty address, after every record is
            // stored. If it fails, the exception is thrown after all earlier steps have run, and
            // the id is not returned.
            if (deviceIPAddress != null && deviceIPAddress.Length > 0)
            {
                log.Debug("修改控制器设备IP地址");
                ServerClient.CreateRequest("/TRSM/UpdateIPAddress", deviceIPAddress)
                    .Success(deviceIPObject =>
                    {
                        log.Debug("成功修改控制器设备的IP地址");
                    })
                    .Error(ex =>
                    {
                        throw new Exception("无法修改控制器设备的IP地址", ex);
                    })
                    .Request();
            }
            log.Debug("添加完成");
            return deviceId;
        }

        /// <summary>
        /// 添加控制器设备的网络端口列表
        /// </summary>
        /// <param name="param"></param>
        /// <param name="ethJArray"></param>
        private void AddETHList(JToken param, JArray ethJArray)
        {
            log.Debug("添加控制器设备的网络端口列表...");
            // Each element is sent as its own request, and the returned port ids are discarded. A
            // throw from AddETH stops the loop, and ports sent before it stay stored.
            foreach (JToken ethJToken in ethJArray)
            {
                AddETH(param, ethJToken);
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加控制器设备的网络端口
        /// </summary>
        /// <param name="param"></param>
        /// <param name="ethJToken"></param>
        /// <returns></returns>
        private string AddETH(JToken param, JToken ethJToken)
        {
            log.Debug("添加控制器设备的网络端口...");
            string portId = null;
            // ParentId comes from the wrapper token and all other fields from the port element.
            // Missing IsChecked or Enable reads false, and a missing OrderNumber reads 0.
            string parentId = param.Value<string>("ParentId");
            string name = ethJToken.Value<string>("Name");
            string portType = ethJToken.Value<string>("PortType");
            string portTypeName = ethJToken.Value<string>("PortTypeName");
            string path = ethJToken.Value<string>("Path");
            string ipAddress = ethJToken.Value<string>("IPAddress");
            bool isChecked = ethJToken.Value<bool>("IsChecked");
            bool enable = ethJToken.Value<bool>("Enable");
            int orderNumber = ethJToken.Value<int>("OrderNumber");
            string description = ethJToken.Value<string>("Description");
            // A missing or empty name is built from the order number and type name: OrderNumber 2
            // with PortTypeName "A" gives "ETH2(A)", and a missing OrderNumber gives a name
            // starting with "ETH0".
            if (name == null || name.Length < 1)
            {
                name = "ETH" + orderNumber.ToString() + "(" + portTypeName + ")";
            }
            log.Debug("调用数据库模块添加网络端口");
            JToken packJToken = new JObject();
            packJToken["ParentId"] = parentId;
            packJToken["Name"] = name;
            packJToken["PortType"] = portType;
            packJToken["PortTypeName"] = portTypeName;
            packJToken["Path"] = path;
            packJToken["IPAddress"] = ipAddress;
            packJToken["IsChecked"] = isChecked;
            packJToken["Enable"] = enable;
            packJToken["OrderNumber"] = orderNumber;
            packJToken["Description"] = description;
            // The port id comes from the reply, or is null when the reply is not a string.
            ServerClient.CreateRequest("/ETHPort/AddPort", packJToken)
                .Success(portIdObject =>
                {
                    log.Debug("数据库模块成功添加网络端口");
                    portId = portIdObject as string;
                })
                .Error(ex =>
                {
                    throw new Exception("数据库模块未能成功添加网络端口", ex);
                })
                .Request();
            log.Debug("添加完成");
            return portId;
        }

        /// <summary>
        /// 添加控制器设备的串行端口列表
        /// </summary>
        /// <param name="param"></param>
        /// <param name="comJArray"></param>
        private void AddCOMList(JToken param, JArray comJArray)
        {
            log.Debug("添加控制器设备的串行端口列表");
            // Same per-element loop as AddETHList: one request per serial port, with ids discarded
            // and a throw stopping the rest.
            foreach (JToken comJToken in comJArray)
            {
                AddCOM(param, comJToken);
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加串行端口
        /// </summary>
        /// <param name="param"></param>
        /// <param name="comJToken"></param>
        /// <returns></returns>
        private string AddCOM(JToken param, JToken comJToken)
        {
            log.Debug("添加串行端口...");
            string portId = null;
            string parentId = param.Value<string>("ParentId");
            string name = comJToken.Value<string>("Name");
            string portType = comJToken.Value<string>("PortType");
            string portTypeName = comJToken.Value<string>("PortTypeName");
            string path = comJToken.Value<string>("Path");
            string baudRate = comJToken.Value<string>("BaudRate");
            string dataBit = comJToken.Value<string>("DataBit");
            string checkBit = comJToken.Value<string>("CheckBit");
            string stopBit = comJToken.Value<string>("StopBit");
            bool enable = comJToken.Value<bool>("Enable");
            int orderNumber = comJToken.Value<int>("OrderNumber");
            string description = comJToken.Value<string>("Description");
            // Same naming rule as AddETH with the prefix COM: OrderNumber 1 with PortTypeName "B"
            // gives "COM1(B)".
            if (name == null || name.Length < 1)
            {
                name = "COM" + orderNumber.ToString() + "(" + portTypeName + ")";
            }
            // A baud rate that is null, empty or "0" gets a default by port type: RS485 gets
            // 500000 and CAN gets 1000000. Any other port type keeps the value as given.
            if (baudRate == null || baudRate.Length < 1 || baudRate == "0")
            {
                if (portType == "RS485")
                {
                    baudRate = "500000";
                }
                else if (portType == "CAN")
                {
                    baudRate = "1000000";
                }
            }
            // Framing defaults apply only to RS485: data bits 8, stop bits 1, and parity None when
            // it is missing, "0" or "N". For example, RS485 with BaudRate "0", CheckBit "N" and an
            // empty DataBit is stored as 500000, None and 8. CAN ports keep their framing fields
            // unchanged.
            if (portType == "RS485")
            {
                if (dataBit == null || dataBit.Length < 1 || dataBit == "0")
                {
                    dataBit = "8";
                }
                if (checkBit == null || checkBit.Length < 1 || checkBit == "0" || checkBit == "N")
                {
                    checkBit = "None";
                }
                if (stopBit == null || stopBit.Length < 1 || stopBit == "0")
                {
                    stopBit = "1";
                }
            }
            log.Debug("调用数据库模块添加串行端口");
            JToken packJToken = new JObject();
            packJToken["ParentId"] = parentId;
            packJToken["Name"] = name;
            packJToken["PortType"] = portType;
            packJToken["PortTypeName"] = portTypeName;
            packJToken["Path"] = path;
            packJToken["BaudRate"] = baudRate;
            packJToken["DataBit"] = dataBit;
            packJToken["CheckBit"] = checkBit;
            packJToken["StopBit"] = stopBit;
            packJToken["Enable"] = enable;
            packJToken["OrderNumber"] = orderNumber;
            packJToken["Description"] = description;
            // The port id comes from the reply, or is null when the reply is not a string.
            ServerClient.CreateRequest("/COMPort/AddPort", packJToken)
                .Success(portIdObject =>
                {
                    log.Debug("数据库模块成功添加串行端口");
                    portId = portIdObject as string;
                })
                .Error(ex =>
                {
                    throw new Exception("数据库模块未能成功添加串行端口", ex);
                })
                .Request();
            log.Debug("添加完成");
            return portId;
        }

    }
}
