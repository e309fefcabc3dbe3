/*
 * Creates a P500 controller device and all of its child configuration from one JSON description.
 * AddCPU first stores the device record through the database module to get its ID. It then uses
 * that ID as ParentId for each sub-service in turn: system variables, global data memory, MQTT,
 * Ethernet, CAN and serial ports, MBS, the LOC hub and slave devices. The memory block ID returned
 * by MemoryHelper is passed to the serial ports, so memory is allocated before any port is added.
 * The controller IP address is pushed last, and the new device ID is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkCPUAService", Type = typeof(IDataLinkCPUAService))]
    public class DataLinkCPUAServiceImpl : IDataLinkCPUAService
    {
        #region 全局日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 远程服务客户端

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 全局数据提供对象

        /// <summary>
        /// Allocates the global data memory of a device. Its result supplies the PLCMBlockId that
        /// the serial-port step needs.
        /// </summary>
        [AppResource("DataLinkCPUMemoryHelper")]
        public IDataLinkCPUMemoryHelper MemoryHelper;

        #endregion

        #region 服务代理

        //系统变量代理
        [AppResource("SessionSystemVariableAService")]
        public PelmeDor.Common.Service.ISessionSystemVariableAService SystemVariableService;

        //MQTT服务代理
        [AppResource("DataLinkMQTTService")]
        public PelmeDor.Common.Service.IDataLinkMQTTService MQTTService;


        //网口服务代理
        [AppResource("DataLinkETHPortService")]
        public IDataLinkETHPortService ETHPortService;

        //CAN总线端口服务代理
        [AppResource("DataLinkCANPortService")]
        public IDataLinkCANPortService CANPortService;

        //串行端口服务代理
        [AppResource("DataLinkCOMPortService")]
        public IDataLinkCOMPortService COMPortService;

        //MBS服务代理
        [AppResource("DataLinkMBSDService")]
        public PelmeDor.Common.Service.IDataLinkMBSDService MBSService;

        //LOC服务
        [AppResource("DataLinkLOCHubService")]
        public IDataLinkLOCHubService LOCHubService;

        //从站设备服务
        [AppResource("DataLinkSlaveDeviceService")]
        public IDataLinkSlaveDeviceService SlaveDeviceService;

        #endregion

        #region 业务方法

        /// <summary>
        /// 添加控制器设备
        /// </summary>
        /// <param name="param">控制器设备</param>
        /// <returns></returns>
        /// <exception cref="Exception">添加过程中发现异常</exception>
        public string AddCPU(JToken param)
        {
            log.Debug("添加控制器设备...");

            #region 解析参数
            string deviceName = param.Value<string>("Name");
            string deviceType = param.Value<string>("DeviceType");
            bool opcUAEnable = param.Value<bool>("OPCUAEnable");
            string opcUAPort = param.Value<string>("OPCUAPort");

            string ipAddress = param.Value<string>("IPAddress");
            string description = param.Value<string>("Description");

            JToken mqtt = param["MQTT"];

            // The optional lists are read with as-casts, so a missing key or a value that is not
            // an array becomes null and that section is skipped.
            JArray ethPortList = param["ETHList"] as JArray;
            JArray canPortList = param["CANList"] as JArray;
            JArray comPortList = param["COMList"] as JArray;

            JToken mbs = param["MBS"];

            JArray locList = param["LOCList"] as JArray;
            JArray slaveDeviceList = param["SlaveList"] as JArray;
            #endregion

            #region 添加控制器设备
            log.Debug("调用数据库模块添加控制器设备");

            string deviceId = null;
            JToken aDeviceJToken = new JObject();
            aDeviceJToken["Name"] = deviceName;
            // Category is always P500, whatever the input says.
            aDeviceJToken["Category"] = "P500";
            aDeviceJToken["DeviceType"] = deviceType;
            aDeviceJToken["OPCUAEnable"] = opcUAEnable;
            aDeviceJToken["OPCUAPort"] = opcUAPort;
            aDeviceJToken["IPAddress"] = ipAddress;
            aDeviceJToken["Description"] = description;
            // A failure here is only logged. The empty-ID check below is what stops the method
            // before any child is created.
            ServerClient.CreateRequest("/CPU/AddCPU", aDeviceJToken)
                        .Success((object deviceIdObject) => {
                            log.Debug("数据库模块成功添加控制器设备");
                            deviceId = deviceIdObject as string;
                        })
                        .Error((Exception ex) => {
                            log.Error(ex, "数据库模块未能成功添加控制器设备");
                            return;
                        })
                        .Request();

            // Every later step needs this ID as its parent, so a null or empty result aborts with
            // NullReferenceException.
            if (null == deviceId || deviceId.Length < 1)
            {
                throw new NullReferenceException("无法添加控制器设备");
            }
            #endregion

            #region 获取当前配置的模式
            // Defaults to false, so if the query fails the device is treated as non-simulated and
            // system variables are still added.
            bool isSimulation = false;
            log.Debug("调用数据库模块获取是否是仿真模式");
            ServerClient.CreateRequest("/Project/IsSimulation", null)
                       .Success((object isSimulationObject) => {
                           log.Debug("数据库模块成功获取是否是仿真模式");
                           // This is a hard cast: a Success payload that is not a boxed bool
                           // throws InvalidCastException here.
                           isSimulation = (bool) isSimulationObject;
                       })
                       .Error((Exception ex) => {
                           log.Error(ex, "数据库模块未能成功获取是否是仿真模式");
                           return;
                       })
                       .Request();
            #endregion

            #region 添加系统变量
            // System variables are created only outside simulation mode.
            if (!isSimulation)
            {
                JToken systemVariableParam = new JObject();
                systemVariableParam["ParentId"] = deviceId;
                this.SystemVariableService.AddVariableList(systemVariableParam);
            }
            #endregion

            #region 添加全局数据内存
            // Memory is allocated for every device, whatever the input lists contain.
            JToken aMemoryJToken = MemoryHelper.AllocMemory(deviceId);
            string plcMBlockId = aMemoryJToken.Value<string>("PLCMBlockId");
            #endregion

            #region 添加MQTT

            if (null != mqtt)
            {
                JToken aMQTTParam = new JObject();
                aMQTTParam["ParentId"] = deviceId;
                this.MQTTService.AddMQTT(aMQTTParam, mqtt);
            }

            #endregion

            #region 添加网口
            // Each port list is added only when it is present and non-empty. An empty array is
            // treated like a missing one.
            if (null != ethPortList && ethPortList.Count > 0)
            {
                JToken aETHPortParam = new JObject();
                aETHPortParam["ParentId"] = deviceId;
                this.ETHPortService.AddPortList(aETHPortParam, ethPortList);
            }
            #endregion

            #region 添加CAN总线端口
            if (null != canPortList && canPortList.Count > 0)
            {
                JToken aCANPortParam = new JObject();
                aCANPortParam["ParentId"] = deviceId;
                this.CANPortService.AddPortList(aCANPortParam, canPortList);
            }
            #endregion

            #region 添加串行端口
            if (null != comPortList && comPortList.Count > 0)
            {
                JToken aCOMPortParam = new JObject();
                aCOMPortParam["ParentId"] = deviceId;
                // Serial ports are the only children that also receive the memory block ID, as
                // ParentMBlockId.
                aCOMPortParam["ParentMBlockId"] = plcMBlockId;
                this.COMPortService.AddPortList(aCOMPortParam, comPortList);
            }
            #endregion

            #region 添加MBS
            // MBS is added unconditionally, so mbs is passed even when the MBS key is absent and
            // the value is null.
            JToken aMBSDParam = new JObject();
            aMBSDParam["ParentId"] = deviceId;
            this.MBSService.AddMBS(aMBSDParam, mbs);
            #endregion

            #region 添加LOC

            // Every controller gets exactly one LOC hub, named A00 with description CPU. Only the
            // module list of the first LOC entry decides whether locList is passed.
            JToken aLOCParam = new JObject();
            aLOCParam["ParentId"] = deviceId;
            aLOCParam["Name"] = "A00";
            aLOCParam["Description"] = "CPU";
            // For example, LOCList [{ModuleList:[]}] and a missing LOCList both call AddHub with
            // null. LOCList [{ModuleList:[m1]}, …] passes the whole list, including any later
            // entries.
            if (null != locList && locList.Count > 0)
            {
                JArray moduleList = locList[0]["ModuleList"] as JArray;
                if (null != moduleList && moduleList.Count > 0)
                {
                    this.LOCHubService.AddHub(aLOCParam, locList);
                }
                else
                {
                    this.LOCHubService.AddHub(aLOCParam, null);
                }
            }
            else
            {
                this.LOCHubService.AddHub(aLOCParam, null);
            }

            #endregion

            #region 添加从站设备
            if (null != slaveDeviceList && slaveDeviceList.Count > 0)
            {
                JToken aSlaveDeviceParam = new JObject();
                aSlaveDeviceParam["ParentId"] = deviceId;
                this.SlaveDeviceService.AddDeviceList(aSlaveDeviceParam, slaveDeviceList);
            }
            #endregion

            #region 修改IP地址
            // Runs only for a non-empty address. Unlike the earlier requests, its Error callback
            // throws a wrapping Exception instead of logging.
            if (!string.IsNullOrEmpty(ipAddress))
            {
                log.Debug("修改控制器设备的IP地址");
                ServerClient.CreateRequest("/TRSM/UpdateIPAddress", ipAddress)
                           .Success((object _) => {
                               log.Debug("成功修改控制器设备的IP地址");
                           })
                           .Error((Exception ex) => {
                               throw new Exception("无法修改控制器设备的IP地址", ex);
                           })
                           .Request();
            }
            #endregion

            log.Debug("添加完成");

            // Returns the ID obtained from /CPU/AddCPU.
            return deviceId;
        }

        #endregion

    }
}
