/*
 * Creates a PROFINET controller device and its child records. AddCPU either uses a controller
 * description it is given or, when given null, fetches a template by device type from the hardware
 * configuration module and applies the caller's name and address overrides. It then inserts the
 * controller row through the database module. Using the returned id as ParentId, it asks the
 * injected helpers and services to add memory, pin positions, interfaces, the network port, ports,
 * the real-time setting and slave devices, in that order.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUAService", Type = typeof(IDataLinkProfiNetCPUAService))]
    public class DataLinkProfiNetCPUAServiceImpl : IDataLinkProfiNetCPUAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetCPUBMemoryHelper")]
        public IDataLinkProfiNetCPUBMemoryHelper MemoryHelper;

        [AppResource("DataLinkProfiNetSlaveDevicePositionABHelper")]
        public IDataLinkProfiNetSlaveDevicePositionABHelper PositionHelper;

        [AppResource("DataLinkProfiNetCPUInterfaceAService")]
        public IDataLinkProfiNetCPUInterfaceAService InterfaceService;

        [AppResource("DataLinkProfiNetCPUETHPortAService")]
        public IDataLinkProfiNetCPUETHPortAService ETHService;

        [AppResource("DataLinkProfiNetCPUPortAService")]
        public IDataLinkProfiNetCPUPortAService PortService;

        [AppResource("DataLinkProfiNetCPURealTimeSettingAService")]
        public IDataLinkProfiNetCPURealTimeSettingAService SettingService;

        [AppResource("DataLinkProfiNetSlaveDeviceFService")]
        public IDataLinkProfiNetSlaveDeviceFService SlaveService;

        /// <summary>
        /// Returns the new controller id, or null when no controller description can be obtained or
        /// the database insert yields no id. Once an id exists, the child additions run without
        /// their results being checked, so a failing child still leaves the controller row in
        /// place.
        /// </summary>
        public string AddCPU(JToken addCPUParam, JToken cpuJToken)
        {
            log.Debug("添加PROFIENT控制器设备...");

            string cpuId = null; // PROFINET控制器设备Id

            // 设备类型
            string DeviceType = addCPUParam.Value<string>("DeviceType");
            {
                // The template lookup and the overrides run only when the caller passes no
                // cpuJToken. A supplied token is used as is, so PNName, IPAddress, SubNetMask and
                // Gateway in addCPUParam are then ignored.
                if (null == cpuJToken)
                {
                    log.Debug("调用硬件配置模块获取PROFINET控制器设备");
                    this.ServerClient.CreateRequest("/Hardware/ProfiNet/GetCPUByName", DeviceType).
                        Success
                        ((cpuObject) =>
                        {
                            log.Debug("硬件配置模块成功获取PROFINET控制器设备");
                            cpuJToken = cpuObject as JToken;
                        }).
                        Error
                        ((ex) =>
                        {
                            log.Error(ex, "硬件配置模块未能成功获取PROFINET控制器设备");
                        }).Request();
                    if (null != cpuJToken)
                    {
                        string paramPNName = addCPUParam.Value<string>("PNName");
                        // An empty or missing PNName keeps the template's name rather than
                        // blanking it.
                        if (!string.IsNullOrEmpty(paramPNName))
                        {
                            cpuJToken["PNName"] = paramPNName;
                        }
                        JToken ETH = cpuJToken["ETH"];
                        if (null != ETH)
                        {
                            // Unlike PNName, the three address fields are written unconditionally,
                            // so a key absent from addCPUParam reads as null and replaces the
                            // template value. They are set only when the template has an ETH
                            // object.
                            string IPAddress = addCPUParam.Value<string>("IPAddress");
                            string SubNetMask = addCPUParam.Value<string>("SubNetMask");
                            string Gateway = addCPUParam.Value<string>("Gateway");
                            ETH["IPAddress"] = IPAddress;
                            ETH["SubNetMask"] = SubNetMask;
                            ETH["Gateway"] = Gateway;
                        }
                    }
                }
            }
            if (null == cpuJToken)
            {
                log.Error("无法获取需要添加的PROFINET控制器设备");
                log.Debug("添加完成");
                return null;
            }

            // 设备编号
            string PNId = cpuJToken.Value<string>("PNId");
            // 设备名称
            string PNName = cpuJToken.Value<string>("PNName");
            // 设备版本
            string PNVersion = cpuJToken.Value<string>("PNVersion");
            // 设备型号
            string Name = cpuJToken.Value<string>("Name");
            // 描述
            string Description = cpuJToken.Value<string>("Description");
            // Falls back to a fixed description when the source has none or an empty one.
            if (string.IsNullOrEmpty(Description))
            {
                Description = "ProfiNet CPU 0";
            }
            // 接口集合
            JArray InterfaceArray = cpuJToken["InterfaceList"] as JArray;
            // 网络接口
            JToken ethJToken = cpuJToken["ETH"];
            // 端口列表
            JArray PortArray = cpuJToken["PortList"] as JArray;
            // 实时设置
            JToken settingJToken = cpuJToken["RealTimeSetting"];
            // 子站列表
            JArray DeviceArray = cpuJToken["SlaveDeviceList"] as JArray;

            log.Debug("调用数据库模块添加PROFINET控制器设备");
            // Only the scalar identity fields go into the controller row. The nested lists and
            // objects captured above are stored afterwards as separate child records keyed by the
            // new id.
            JToken addParam = new JObject();
            addParam["DeviceType"] = DeviceType;
            addParam["PNId"] = PNId;
            addParam["PNName"] = PNName;
            addParam["PNVersion"] = PNVersion;
            addParam["Name"] = Name;
            addParam["Description"] = Description;
            this.ServerClient.CreateRequest("/ProfiNet/AddCPU", addParam).
                Success
                ((cpuIdObject) =>
                {
                    log.Debug("数据库模块成功添加PROFINET控制器设备");
                    cpuId = cpuIdObject as string;
                }).
                Error
                ((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET控制器设备");
                }).Request();
            // An empty or non-string reply is treated the same as a failed insert, and no children
            // are created.
            if (string.IsNullOrEmpty(cpuId))
            {
                log.Error("无法添加PROFINET控制器设备");
                log.Debug("添加完成");
                return null;
            }

            // 添加存储器
            MemoryHelper.AddGroup(cpuId);

            // 添加引脚列表
            JToken positionParam = new JObject();
            positionParam["ParentId"] = cpuId;
            // The position list is always created with a fixed count of 1024 under the new
            // controller, whether or not the source lists any slave devices.
            positionParam["Count"] = 1024;
            PositionHelper.AddPositionList(positionParam);

            // Each child group is added only if it is present, and list groups also need at least
            // one element. Every call gets a fresh parameter object holding just ParentId, plus
            // the source token.
            if (null != InterfaceArray && InterfaceArray.Count > 0)
            {
                // 添加接口列表
                JToken interfaceParam = new JObject();
                interfaceParam["ParentId"] = cpuId;
                InterfaceService.AddInterfaceList(interfaceParam, InterfaceArray);
            }
            if (null != ethJToken)
            {
                // 添加网络端口
                JToken portParam = new JObject();
                portParam["ParentId"] = cpuId;
                ETHService.AddPort(portParam, ethJToken);
            }
            if (null != PortArray && PortArray.Count > 0)
            {
                // 添加端口列表
                JToken portParam = new JObject();
                portParam["ParentId"] = cpuId;
                PortService.AddPortList(portParam, PortArray);
            }
            if (null != settingJToken)
            {
                // 添加实时设置
                JToken settingParam = new JObject();
                settingParam["ParentId"] = cpuId;
                SettingService.AddSetting(settingParam, settingJToken);
            }
            if (null != DeviceArray && DeviceArray.Count > 0)
            {
                // 添加设备列表
                JToken addDeviceParam = new JObject();
                addDeviceParam["ParentId"] = cpuId;
                SlaveService.AddDeviceList(addDeviceParam, DeviceArray);
            }

            log.Debug("添加完成");
            return cpuId;
        }
    }
}
